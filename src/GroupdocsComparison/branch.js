/* branch.js: placeholder */
