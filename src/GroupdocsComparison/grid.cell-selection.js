/* grid.cell-selection.js: placeholder */
