/* selectable.js: placeholder */
