/* grid.popup.js: placeholder */
