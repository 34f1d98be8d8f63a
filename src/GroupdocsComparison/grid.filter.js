/* grid.filter.js: placeholder */
