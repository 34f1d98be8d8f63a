/* spreadsheet.shortcuts.js: placeholder */
