// The server stand-in's start: dotnet run --project stubs/Server [-- url]
using DrareNia.Server;

CompanyServer.Build(args.Length > 0 ? args[0] : CompanyServer.DefaultUrl).Run();
