/* contextmenu.js: placeholder */
