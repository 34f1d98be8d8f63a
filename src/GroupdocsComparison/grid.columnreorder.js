/* grid.columnreorder.js: placeholder */
