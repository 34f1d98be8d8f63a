/* droppable.js: placeholder */
