/* scrollable.autoscroll.js: placeholder */
