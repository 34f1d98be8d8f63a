/* gpdcmp.filterbuilder.js: placeholder */
