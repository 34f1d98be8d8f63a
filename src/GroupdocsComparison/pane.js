/* pane.js: placeholder */
