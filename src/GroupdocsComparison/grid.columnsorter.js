/* grid.columnsorter.js: placeholder */
