/* spreadsheet.view.js: placeholder */
