/* spreadsheet.editable.js: placeholder */
