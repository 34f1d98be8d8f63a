/* resizer.js: placeholder */
