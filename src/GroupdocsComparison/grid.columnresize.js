/* grid.columnresize.js: placeholder */
