using System;

// The start: loads the main menu, then plays one typed command a line until the input ends or the
// game quits.
Session session = new Session(Console.Out);
string line;
while (!session.Ended && (line = Console.ReadLine()) != null)
    session.Run(line);
