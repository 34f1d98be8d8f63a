/* menu.js: placeholder */
