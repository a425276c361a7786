namespace Debugger { }
