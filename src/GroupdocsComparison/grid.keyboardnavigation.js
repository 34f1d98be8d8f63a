/* grid.keyboardnavigation.js: placeholder */
