// Stand-in for the vendor's servers, run as a program: dotnet run --project stubs/Server -- <port> [data file]
using ValmeRia.Stubs.Server;

var port = args.Length > 0 ? int.Parse(args[0]) : 5080;
var app = ServerStandIn.Start(port, args.Length > 1 ? args[1] : null);
Console.WriteLine($"Server stand-in listening on http://127.0.0.1:{port}");
app.WaitForShutdown();
