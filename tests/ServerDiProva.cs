// Starts the web services' stand-in once, on a free loopback port, and points the game's settings at it.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

static class ServerDiProva
{
    public static readonly Servizi Servizi;

    static ServerDiProva()
    {
        Servizi = new Servizi(PortaLibera(), Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "dati.json"));
        foreach (string riga in Servizi.Impostazioni)
        {
            string[] coppia = riga.Split(new[] { '=' }, 2);
            Environment.SetEnvironmentVariable(coppia[0], coppia[1]);
        }
        new Thread(Servizi.Servi) { IsBackground = true }.Start();
    }

    public static void Avvia() { }

    public static int PortaLibera()
    {
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int porta = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return porta;
    }
}
