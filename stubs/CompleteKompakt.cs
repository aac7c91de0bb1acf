// Stand-in for the main program bin/Complete-Kompakt.exe, which is not part of this project: it shows
// what the launcher hands on and nothing more.
using System;
using System.IO;

/// <summary>
/// Platzhalter für das Hauptprogramm: gibt jedes Argument auf einer eigenen Zeile aus, das
/// Arbeitsverzeichnis auf dem Fehlerkanal und endet mit der Anzahl der Argumente.
/// </summary>
internal static class CompleteKompakt
{
    private static int Main(string[] arguments)
    {
        foreach (string argument in arguments)
        {
            Console.Out.WriteLine(argument);
        }

        Console.Error.WriteLine(Directory.GetCurrentDirectory());
        return arguments.Length;
    }
}
