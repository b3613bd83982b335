/* Stand-in for the game's native Launcher.dll, which clsDownload calls before it starts
   the game. It makes no key: it only answers so that the launcher can go on.
   Build: gcc -shared -fPIC -o Launcher.dll Launcher.c */
int MakeSerialKey(void) { return 1; }
