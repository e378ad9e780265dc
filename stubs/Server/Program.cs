// Starts the stand-in back end; ASP.NET prints the address it listens on.
NordaDor.Server.BackEnd.Build(args).Run();
