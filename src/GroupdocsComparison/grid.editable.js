/* grid.editable.js: placeholder */
