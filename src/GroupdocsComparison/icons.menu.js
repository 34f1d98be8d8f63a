/* icons.menu.js: placeholder */
