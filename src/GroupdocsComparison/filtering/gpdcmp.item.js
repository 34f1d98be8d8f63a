/* gpdcmp.item.js: placeholder */
