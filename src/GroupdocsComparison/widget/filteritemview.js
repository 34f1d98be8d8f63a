/* filteritemview.js: placeholder */
