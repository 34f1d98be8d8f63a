/* draganddrop.js: placeholder */
