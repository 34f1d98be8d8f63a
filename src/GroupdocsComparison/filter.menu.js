/* filter.menu.js: placeholder */
