// The host stand-in's console: plays the Android device for the app. Usage:
//   dotnet run --project stubs/Host -- [data-folder]
// then one command a line on standard input (see README.md).
using DrareNia.Host;

string dataFolder = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "drarenia-device");
using var host = AndroidHost.Start(dataFolder);
host.Run("screen");
string line;
while ((line = Console.ReadLine()) != null)
{
    Console.WriteLine("> " + line);
    if (line.Trim() == "quit") break;
    host.Run(line);
}
