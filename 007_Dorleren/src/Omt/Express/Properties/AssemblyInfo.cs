using System.Runtime.CompilerServices;

// The tray program (006) shares the program's sync proxy folder manager.
[assembly: InternalsVisibleTo("Dorleren.Omt.Express.TrayApplication")]
