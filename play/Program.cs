// The start: builds the scenes as the engine would load them and runs the frames on typed commands.
using System;

Host.Start();
for (string line; (line = Console.ReadLine()) != null;)
    Host.Run(line);
