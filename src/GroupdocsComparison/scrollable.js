/* scrollable.js: placeholder */
