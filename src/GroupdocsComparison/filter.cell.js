/* filter.cell.js: placeholder */
