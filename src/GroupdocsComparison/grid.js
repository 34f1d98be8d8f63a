/* grid.js: placeholder */
