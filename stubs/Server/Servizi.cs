/*
 * Stand-in for the game's three web services, which can't be had here: the Argo register, the
 * Spaggiari register and the leaderboard. One HTTP server on 127.0.0.1 answers them from the
 * accounts of a JSON data file (dati.json beside it) and from the scores it is sent, with replies
 * laid out as the game reads them, by position. It prints the settings that point the game at it.
 * Usage: Server PORT [DATA FILE]
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json.Linq;

public class Servizi
{
    readonly HttpListener ascolto = new HttpListener();
    readonly JObject dati;
    readonly Dictionary<string, JObject> tokenSpaggiari = new Dictionary<string, JObject>();
    readonly Dictionary<string, JObject> classifica = new Dictionary<string, JObject>();

    public static void Main(string[] args)
    {
        var servizi = new Servizi(int.Parse(args[0]), args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "dati.json"));
        foreach (string riga in servizi.Impostazioni) Console.WriteLine(riga);
        servizi.Servi();
    }

    public Servizi(int porta, string fileDati)
    {
        dati = JObject.Parse(File.ReadAllText(fileDati));
        Indirizzo = "http://127.0.0.1:" + porta + "/";
        ascolto.Prefixes.Add(Indirizzo);
        ascolto.Start();
    }

    public string Indirizzo { get; }

    /// <summary>The environment variables that point the game at this server.</summary>
    public string[] Impostazioni
    {
        get { return new[] { "ARGOAPI_URL=" + Indirizzo + "argo/", "SPAGGIARI_API_URL=" + Indirizzo + "spaggiari/", "CLASSIFICA_URL=" + Indirizzo + "classifica/" }; }
    }

    /// <summary>Answers requests one at a time until Ferma.</summary>
    public void Servi()
    {
        while (ascolto.IsListening)
        {
            HttpListenerContext c;
            try { c = ascolto.GetContext(); }
            catch (Exception) { return; }
            int stato = 200;
            JToken risposta;
            try { risposta = Rispondi(c.Request); }
            catch (Rifiuto r) { stato = r.Stato; risposta = new JObject(new JProperty("error", r.Message)); }
            byte[] corpo = Encoding.UTF8.GetBytes(risposta.ToString(Newtonsoft.Json.Formatting.None));
            c.Response.StatusCode = stato;
            c.Response.ContentType = "application/json";
            c.Response.ContentLength64 = corpo.Length;
            c.Response.OutputStream.Write(corpo, 0, corpo.Length);
            c.Response.Close();
        }
    }

    public void Ferma() { ascolto.Close(); }

    class Rifiuto : Exception
    {
        public Rifiuto(int stato, string messaggio) : base(messaggio) { Stato = stato; }
        public int Stato { get; }
    }

    JToken Rispondi(HttpListenerRequest r)
    {
        string[] parti = r.Url.AbsolutePath.Trim('/').Split('/');
        switch (parti[0])
        {
            case "argo": return Argo(parti.Last(), r.Headers);
            case "spaggiari": return Spaggiari(parti.Skip(1).ToArray(), r);
            case "classifica": return Classifica(parti.Last(), r.QueryString);
        }
        throw new Rifiuto(404, "not found");
    }

    static JObject Oggetto(params object[] coppie)
    {
        var o = new JObject();
        for (int i = 0; i < coppie.Length; i += 2) o.Add((string)coppie[i], coppie[i + 1] == null ? JValue.CreateNull() : JToken.FromObject(coppie[i + 1]));
        return o;
    }

    IEnumerable<JObject> Account(string registro) { return dati[registro].Cast<JObject>(); }

    JToken Argo(string richiesta, System.Collections.Specialized.NameValueCollection h)
    {
        if (richiesta == "login")
        {
            JObject account = Account("argo").FirstOrDefault(a => (string)a["codiceScuola"] == h["x-cod-min"] && (string)a["utente"] == h["x-user-id"] && (string)a["password"] == h["x-pwd"]);
            if (account == null) throw new Rifiuto(401, "credenziali errate");
            return Oggetto("token", TokenArgo(account));
        }
        JObject a = Account("argo").FirstOrDefault(x => TokenArgo(x) == h["x-auth-token"]);
        if (a == null || (string)a["codiceScuola"] != h["x-cod-min"])
            throw new Rifiuto(401, "token non valido");
        int prgAlunno = Account("argo").ToList().IndexOf(a) + 1;
        switch (richiesta)
        {
            case "schede":
                return new JArray(Oggetto("cognomeAlunno", a["cognome"], "nomeAlunno", a["nome"], "codMin", a["codiceScuola"], "desUtente", a["utente"],
                    "desScuola", a["scuola"], "prgScuola", 1, "alunno", Oggetto("desUtente", a["utente"], "desCognome", a["cognome"], "codMin", a["codiceScuola"], "desScuola", a["scuola"], "desNome", a["nome"]),
                    "prgAlunno", prgAlunno, "prgScheda", 1, "numVoti", a["voti"].Count(), "numAssenze", a["assenze"].Count(),
                    "classeAttuale", a["anno"], "sezioneAttuale", a["sezione"], "authToken", h["x-auth-token"]));
            case "votigiornalieri":
                return Oggetto("dati", a["voti"].Select(v => Oggetto("datGiorno", v["data"], "desMateria", v["materia"], "desAnnotazioniVoto", v["tipo"],
                    "codVoto", v["voto"].ToString(), "prgAlunno", prgAlunno, "codMin", a["codiceScuola"], "decValore", v["voto"])));
            case "assenze":
                return Oggetto("dati", a["assenze"].Select(v => v["giustificataDa"] == null ? Oggetto("datAssenza", v["data"], "flgDaGiustificare", v["daGiustificare"] ?? true)
                    : Oggetto("datAssenza", v["data"], "flgDaGiustificare", v["daGiustificare"] ?? true, "giustificataDa", v["giustificataDa"])));
            case "orario":
                return Oggetto("dati", a["orario"].Select(v => Oggetto("giorno", v["giorno"], "numOra", v["ora"], "desClasse", (string)a["anno"] + a["sezione"],
                    "codMin", a["codiceScuola"], "lezioni", new JArray(Oggetto("desMateria", v["materia"], "docente", v["docente"])))));
        }
        throw new Rifiuto(404, "not found");
    }

    /// <summary>An Argo account's token, the same across the server's restarts until its password changes, as a saved login needs.</summary>
    static string TokenArgo(JObject a)
    {
        using (var sha = System.Security.Cryptography.SHA256.Create())
            return BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(a["codiceScuola"] + "/" + a["utente"] + "/" + a["password"]))).Replace("-", "");
    }

    JToken Spaggiari(string[] percorso, HttpListenerRequest r)
    {
        if (string.Join("/", percorso) == "auth/login")
        {
            JObject credenziali = JObject.Parse(new StreamReader(r.InputStream, Encoding.UTF8).ReadToEnd());
            JObject account = Account("spaggiari").FirstOrDefault(a => (string)a["email"] == (string)credenziali["uid"] && (string)a["password"] == (string)credenziali["pass"]);
            if (account == null) throw new Rifiuto(401, "credenziali errate");
            string token = Guid.NewGuid().ToString("N");
            tokenSpaggiari[token] = account;
            return Oggetto("ident", account["codice"], "firstName", account["nome"], "lastName", account["cognome"], "token", token, "email", account["email"]);
        }
        string t = r.Headers["Z-Auth-Token"];
        if (percorso.Length < 3 || percorso[0] != "students" || t == null || !tokenSpaggiari.TryGetValue(t, out JObject s)
            || new string(((string)s["codice"]).Where(char.IsDigit).ToArray()) != percorso[1])
            throw new Rifiuto(401, "token non valido");
        switch (string.Join("/", percorso.Skip(2)))
        {
            case "grades":
                return Oggetto("grades", s["voti"].Select((v, i) => Oggetto("evtId", i + 1, "evtDate", v["data"], "subjectDesc", v["materia"], "componentDesc", v["tipo"],
                    "displayValue", v["voto"].ToString(), "studentId", s["codice"], "decimalValue", v["voto"])));
            case "absences/details":
                return Oggetto("events", s["assenze"].Select((v, i) => Oggetto("evtId", i + 1, "evtCode", "ABA0", "evtDate", v["data"],
                    "isJustified", v["giustificataDa"] != null, "justifReasonDesc", v["giustificataDa"])));
            case "card":
                return Oggetto("card", Oggetto("ident", s["codice"], "usrType", "S", "usrId", percorso[1], "firstName", s["nome"], "lastName", s["cognome"],
                    "email", s["email"], "schCode", s["codiceScuola"], "schCity", s["citta"], "numGrades", s["voti"].Count(), "numAbsences", s["assenze"].Count(),
                    "schDedication", s["scuola"], "schName", s["tipoScuola"]));
        }
        throw new Rifiuto(404, "not found");
    }

    JToken Classifica(string richiesta, System.Collections.Specialized.NameValueCollection q)
    {
        if (richiesta == "caricarisultato.php")
        {
            if (q["userkey"] == null || !long.TryParse(q["score"], out long punti)) throw new Rifiuto(400, "userkey e score richiesti");
            classifica[q["userkey"]] = Oggetto("score", punti, "name", q["name"], "school", q["school"]);
            return Oggetto("ok", true);
        }
        if (richiesta == "classificajson.php")
            return new JArray(classifica.Values.Where(c => q["school"] == null || (string)c["school"] == q["school"])
                .OrderByDescending(c => (long)c["score"]).Select(c => Oggetto("score", c["score"].ToString(), "name", c["name"])));
        throw new Rifiuto(404, "not found");
    }
}
