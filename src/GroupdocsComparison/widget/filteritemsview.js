/* filteritemsview.js: placeholder */
