/* grid.grouping.js: placeholder */
