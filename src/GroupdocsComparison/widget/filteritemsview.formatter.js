/* filteritemsview.formatter.js: placeholder */
