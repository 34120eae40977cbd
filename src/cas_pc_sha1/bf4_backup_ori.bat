@echo off
rem Backs up the game's localisation files into Loc\backup, once, so the uninstaller can restore the originals.
cd Update\Patch\Data\Win32\Loc
if not exist backup mkdir backup
if not exist backup\en.sb copy /y en.sb backup\en.sb
if not exist backup\en.toc copy /y en.toc backup\en.toc
