// Stand-in for SOLTERIX Desktop: the companion program that the add-in drives over socket.io.
// Its window and dialogs are lines on standard output; what a person does in them is typed on standard input.
'use strict';
const crypto = require('crypto');
const fs = require('fs');
const http = require('http');
const os = require('os');
const path = require('path');
const readline = require('readline');
const { Server } = require('socket.io');

// The data folder as Mono resolves ApplicationData/"SOLTERIX Desktop", where the add-in reads settings.json.
const dataPath = path.join(process.env.XDG_CONFIG_HOME || path.join(os.homedir(), '.config'), 'SOLTERIX Desktop');
const archivePath = path.join(dataPath, 'archive');
const authToken = crypto.randomBytes(24).toString('hex');
const mainWindow = { shown: false, bounds: { x: 100, y: 100, width: 1024, height: 768 } };
let dialog = null;

const print = line => process.stdout.write(line + '\n');
// Mails come as the add-in's OutlookMailItem, whose names may be camel or Pascal case.
const field = (item, name) => item[name] ?? item[name[0].toUpperCase() + name.slice(1)];

const httpServer = http.createServer();
const io = new Server(httpServer);

io.use((socket, next) => {
    if (socket.handshake.query.authToken === authToken) { return next(); }
    print('refused: wrong auth token');
    next(new Error('Invalid auth token'));
});

function setMainWindow(shown, args) {
    const bounds = args && args.bounds;
    if (bounds) {
        mainWindow.bounds = { x: bounds.x, y: bounds.y, width: bounds.width, height: bounds.height };
    }
    mainWindow.shown = shown;
    print(`main-window: ${shown ? 'shown' : 'hidden'} ${JSON.stringify(mainWindow.bounds)}`);
}

// The dialog's lines come before its open line, so a reader that has seen the open line has seen them all.
function openDialog(name, args, lines) {
    dialog = name;
    lines.forEach(print);
    print(`${name}-dialog: open ${JSON.stringify(args.bounds)}`);
}

function closeDialog(name) {
    if (!name) { return print('no dialog open'); }
    dialog = dialog === name ? null : dialog;
    io.emit(name === 'blacklist' ? 'address-blacklist-dialog-closed' : 'mail-archiving-dialog-closed');
    print(`${name}-dialog: closed`);
}

io.on('connection', socket => {
    print(`connected: ${socket.id}`);
    socket.emit('process-info', { processId: process.pid });

    socket.on('disconnect', reason => print(`disconnected: ${socket.id} (${reason})`));
    socket.on('show-main-window', args => setMainWindow(true, args));
    socket.on('hide-main-window', args => setMainWindow(false, args));
    socket.on('toggle-main-window', args => setMainWindow(!mainWindow.shown, args));
    socket.on('set-main-window-position', args => setMainWindow(mainWindow.shown, args));
    socket.on('get-main-window-position', () => {
        socket.emit('main-window-position', mainWindow.bounds);
        print(`main-window-position: sent ${JSON.stringify(mainWindow.bounds)}`);
    });

    socket.on('show-address-blacklist-dialog', args => {
        openDialog('blacklist', args, (args.addresses || []).map(address => `  address: ${address}`));
    });

    socket.on('show-mail-archiving-dialog', args => {
        openDialog('archiving', args, (args.mails || []).map(mail =>
            `  mail: ${field(mail, 'entryId')} | ${field(mail, 'subject')} | ${field(mail, 'senderAddress')} | ${field(mail, 'date')}`));
    });

    socket.on('mail-item-exported', args => {
        try {
            fs.mkdirSync(archivePath, { recursive: true });
            const target = path.join(archivePath, path.basename(args.filename));
            fs.copyFileSync(args.filename, target);
            print(`archived: ${args.entryId} ${target}`);
        } catch (error) {
            print(`archive failed: ${args.entryId} ${error.message}`);
        }
    });

    socket.on('mail-item-export-finished', args => print(`archiving: finished, canceled: ${Boolean(args && args.canceled)}`));
});

const commands = {
    start: () => { io.emit('mail-archiving-start'); print('archiving: start sent'); },
    stop: () => { io.emit('mail-archiving-stop'); print('archiving: stop sent'); },
    close: () => closeDialog(dialog),
    'close-blacklist': () => closeDialog('blacklist'),
    'close-archiving': () => closeDialog('archiving')
};

readline.createInterface({ input: process.stdin }).on('line', line => {
    const command = commands[line.trim()];
    if (command) { command(); } else if (line.trim()) { print(`unknown command: ${line.trim()} (${Object.keys(commands).join(', ')})`); }
});

httpServer.listen(Number(process.env.SOLTERIX_DESKTOP_PORT) || 0, '127.0.0.1', () => {
    const port = httpServer.address().port;
    const settingsFile = path.join(dataPath, 'settings.json');
    fs.mkdirSync(dataPath, { recursive: true });
    fs.writeFileSync(settingsFile + '.tmp', JSON.stringify({ ApiPort: port, AuthToken: authToken }, null, 2));
    fs.renameSync(settingsFile + '.tmp', settingsFile);
    print(`SOLTERIX Desktop stand-in ${process.argv.slice(2).join(' ')}`.trim());
    print(`listening: http://127.0.0.1:${port} pid ${process.pid}, settings ${settingsFile}`);
});
