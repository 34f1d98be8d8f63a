/* keys.js: placeholder */
