/*
 * Logs into the Argo family register REST service and reads the student's data from it. The
 * constructor either sends credentials to "login" or takes a given token, then calls "schede" to
 * fill prgAlunno, prgScheda, prgScuola and authToken. Every later request sends those values as
 * headers, so the constructor must have finished a successful login first. WebRequestArgo performs
 * each GET synchronously and returns the body together with the status name. The public readers
 * parse that body with JSONObject, mostly picking values by fixed position, and derive subject
 * lists, per-subject grades, an overall average and an unjustified absence count.
 */
using System.Net;
using System.Text;
using System.IO;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using UnityEngine;
using System.Collections.Generic;

using System;

/// <summary>
/// Holds one Argo session. Each reader method makes a fresh network request; nothing is cached
/// between calls.
/// </summary>
public class UtenteArgo 
{
    /// <summary>
    /// Base address; WebRequestArgo appends the endpoint name and a "?" to it.
    /// </summary>
    private static readonly string ARGOAPI_URL = Environment.GetEnvironmentVariable("ARGOAPI_URL") ?? "https://www.portaleargo.it/famiglia/api/rest/";
    private const string ARGOAPI_KEY = "<ARGO_APP_KEY>";
    private const string ARGOAPI_VERSION = "2.0.2";

    private string nomeUtente;
    private string codiceScuola;
    private string password;
    private string tipoUtente;
    



    /// <summary>
    /// Filled from the first "schede" entry and sent as x-prg-scheda by every reader.
    /// </summary>
    private string prgScheda;
    //Numero univoco alunno
    private string prgAlunno;
    //Numero univoco scuola
    private string prgScuola;
    /// <summary>
    /// Set from the "login" reply, then replaced by the "schede" value when that entry carries an
    /// authToken key.
    /// </summary>
    private string authToken;

    /// <summary>
    /// With loginwithtoken true, pswd is treated as an existing auth token and the login call is
    /// skipped, so the password field then holds that token.
    /// </summary>
    public UtenteArgo(string codMin, string username, string pswd, bool loginwithtoken = false)
    {

        codiceScuola = codMin;
        nomeUtente = username;
        password = pswd;



        if (!loginwithtoken)
        {
            
            // Credentials for the login call. The same collection is reused for "schede" once the
            // token has been added to it.
            WebHeaderCollection authorizationHeader = new WebHeaderCollection
            {
                { "x-cod-min", codMin },
                { "x-user-id", username },
                { "x-pwd", pswd }
            };

            string[] response = WebRequestArgo("login", authorizationHeader);

            // StatusCode.ToString() yields the enum name, so a 200 reply compares equal to "OK".
            // On any other result the prg fields and the token stay null.
            if (response[1] == "OK")
            {
                string argoResponse = response[0];
                JSONObject jsonReturned = new JSONObject(argoResponse);

                // Scans the keys instead of using a fixed index, so the token is found wherever it
                // sits in the object.
                for (int i = 0; i < jsonReturned.list.Count; i++)
                {
                    if (jsonReturned.keys[i] == "token")
                    {
                        authToken = jsonReturned.list[i].str;
                    }
                }

               
                authorizationHeader.Add("x-auth-token", authToken);
                
                // Runs only after a successful login. It supplies the prg identifiers that every
                // reader sends.
                string[] response2 = WebRequestArgo("schede", authorizationHeader);

                if (response2[1] == "OK")
                {
                    string argoResponse2 = response2[0];
                    JSONObject jsonReturned2 = new JSONObject(argoResponse2);

                    // Only the first entry of the "schede" reply is read; any further entries are
                    // ignored.
                    for (int i = 0; i < jsonReturned2.list[0].Count; i++)
                    {
                        if (jsonReturned2.list[0].keys[i] == "prgAlunno")
                        {
                            // .n is the numeric value, turned into text because header values are
                            // strings.
                            prgAlunno = jsonReturned2.list[0].list[i].n.ToString();
                        }
                        if (jsonReturned2.list[0].keys[i] == "prgScheda")
                        {
                            prgScheda = jsonReturned2.list[0].list[i].n.ToString();
                        }
                        if (jsonReturned2.list[0].keys[i] == "prgScuola")
                        {
                            prgScuola = jsonReturned2.list[0].list[i].n.ToString();
                        }
                        if (jsonReturned2.list[0].keys[i] == "authToken")
                        {
                            authToken = jsonReturned2.list[0].list[i].str;
                        }
                    }

                }//Fine Seconda chiamata
            }//Fine Prima chiamata

        }//Fine Login con username e password
        else
        {
            
            // In token mode only the school code and the token are sent.
            WebHeaderCollection authorizationHeader = new WebHeaderCollection
            {
                { "x-cod-min", codMin },
                { "x-auth-token", pswd }
            };

            //Get request
            string[] response2 = WebRequestArgo("schede", authorizationHeader);

            if (response2[1] == "OK")
            {
                string argoResponse2 = response2[0];
                JSONObject jsonReturned2 = new JSONObject(argoResponse2);

                for (int i = 0; i < jsonReturned2.list[0].Count; i++)
                {
                    if (jsonReturned2.list[0].keys[i] == "prgAlunno")
                    {
                        prgAlunno = jsonReturned2.list[0].list[i].n.ToString();
                    }
                    if (jsonReturned2.list[0].keys[i] == "prgScheda")
                    {
                        prgScheda = jsonReturned2.list[0].list[i].n.ToString();
                    }
                    if (jsonReturned2.list[0].keys[i] == "prgScuola")
                    {
                        prgScuola = jsonReturned2.list[0].list[i].n.ToString();
                    }
                    if (jsonReturned2.list[0].keys[i] == "authToken")
                    {
                        authToken = jsonReturned2.list[0].list[i].str;
                    }
                }

            }//Fine Seconda chiamata
        }//Fine Login con token
    }//Fine costruttore
    /// <summary>
    /// Installed as the process-wide ServicePointManager callback by WebRequestArgo. It returns
    /// false at once when the policy errors include anything other than
    /// RemoteCertificateChainErrors. Otherwise it rebuilds the chain with online revocation
    /// settings for each status entry that is not RevocationStatusUnknown.
    /// </summary>
    public bool MyRemoteCertificateValidationCallback(System.Object sender,X509Certificate certificate,X509Chain chain,SslPolicyErrors sslPolicyErrors)
    {
        bool isOk = true;
        // If there are errors in the certificate chain, look at each error to determine the cause.
        if (sslPolicyErrors != SslPolicyErrors.None)
        {
            // Masks out the chain-error bit. A name mismatch or a missing certificate leaves
            // another bit set, and the connection is refused.
            if ((sslPolicyErrors & ~SslPolicyErrors.RemoteCertificateChainErrors) != SslPolicyErrors.None)
            {
                return false;
            }
            for (int i = 0; i < chain.ChainStatus.Length; i++)
            {
                if (chain.ChainStatus[i].Status == X509ChainStatusFlags.RevocationStatusUnknown)
                {
                    continue;
                }
                chain.ChainPolicy.RevocationFlag = X509RevocationFlag.EntireChain;
                chain.ChainPolicy.RevocationMode = X509RevocationMode.Online;
                // Allows up to one minute to fetch revocation data.
                chain.ChainPolicy.UrlRetrievalTimeout = new TimeSpan(0, 1, 0);
                chain.ChainPolicy.VerificationFlags = X509VerificationFlags.NoFlag;
                bool chainIsValid = chain.Build((X509Certificate2)certificate);
                if (!chainIsValid)
                {
                    isOk = false;
                    break;
                }
            }
        }
        return isOk;
    }//Fine funzione MyRemoteCertificateValidationCallback


    /// <summary>
    /// Sends a synchronous GET and returns a two-element array: [0] is the UTF-8 body and [1] is
    /// the status code name. A null auxiliaryQuery concatenates as nothing, so the URL still ends
    /// with "?". GetResponse throws WebException for error statuses, so callers never see those
    /// codes in [1].
    /// </summary>
    private string[] WebRequestArgo(string request, WebHeaderCollection auxiliaryHeader, string auxiliaryQuery = null)
    {
        HttpWebRequest webrequest = (HttpWebRequest)WebRequest.Create(ARGOAPI_URL + request + "?" + auxiliaryQuery);

        // Fixed app headers sent with every call, merged with the per-call auxiliary headers added
        // below.
        WebHeaderCollection requestHeader = new WebHeaderCollection
        {
            { "x-key-app", ARGOAPI_KEY},
            { "x-api", ARGOAPI_URL },
            { "x-version", ARGOAPI_VERSION }
        };

        webrequest.UserAgent = "Mozilla/5.0 (Windows NT 10.0; WOW64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/57.0.2987.133 Safari/537.36";
        webrequest.Headers.Add(requestHeader);
        webrequest.Headers.Add(auxiliaryHeader);

        // ServicePointManager is static, so this assignment sets the callback for every request
        // the process makes, UtenteSpaggiari's included.
        ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(MyRemoteCertificateValidationCallback);


        // Blocks the calling thread until the reply arrives.
        HttpWebResponse response = (HttpWebResponse)webrequest.GetResponse();

        var statusCode = response.StatusCode.ToString();

        
        string toReturn;


        using (Stream stream = response.GetResponseStream())
        {
            StreamReader sr = new StreamReader(stream, Encoding.UTF8);
            toReturn = sr.ReadToEnd();
        }

        string[] toReturnArray = { toReturn, statusCode };
        return toReturnArray;
    }//Fine funzione WebRequestArgo


    /*
     * Ritorna le informazioni riguardanti l'alunno e la scuola: "cognomeAlunno", "nomeAlunno", "descrGenereAlunno", "annoScolastico", "desScuola", "desIndirizzoIndirizzoScuola", "comuneScuola", "cap", "siglaProvinciaScuola", "siglaNazioneScuola", "denSede", "classeAttuale", "sezioneAttuale"
     */
    public JSONObject Informazioni()
    {
        // All reader methods send this same five-header set; the prg values and the token come
        // from the constructor.
        WebHeaderCollection authorizationHeader = new WebHeaderCollection
        {
            { "x-auth-token", authToken },
            { "x-cod-min", codiceScuola },
            { "x-prg-alunno", prgAlunno }, //ID Univoco di chi usa il sito argo per scuola
            {"x-prg-scheda", prgScheda }, //campo prgScheda
            { "x-prg-scuola", prgScuola }, // Campo prgScuola
        };

        // Informazioni reuses the "schede" endpoint, this time with the full header set.
        string[] response = WebRequestArgo("schede", authorizationHeader);

        if (response[1] == "OK")
        {
            //Qui ha restituito informazioni
            string argoResponse = response[0];
            JSONObject jsonReturned = new JSONObject(argoResponse);
            return jsonReturned;
        }

        // Reached only for a non-error status other than OK, because error statuses throw inside
        // WebRequestArgo.
        return null;
    }//Fine funzione Informazioni
    /*
     * Ritorna tutti i voti giornalieri di chi utilizza il sito, restituendo il voto," decValore ": 7.25, la data della data e dell'ora in cui viene preso e attribuito ( " datGiorno ": “2015-02-18“ e " codOra ": " 06:00 "), la materia in cui viene preso il voto ( desMateria ": “italiano“), che tipologia di voto ( " desAnnotazioniVoto ": " ORALE ") e la descrizione della materia ( " desMagisSottoMateria ": "Italiano")
     */

    public JSONObject VotiGiornalieri()
    {
        WebHeaderCollection authorizationHeader = new WebHeaderCollection
        {
            { "x-auth-token", authToken },
            { "x-cod-min", codiceScuola },
            { "x-prg-alunno", prgAlunno }, 
            {"x-prg-scheda", prgScheda },
            { "x-prg-scuola", prgScuola },
        };

        // Same request shape as Informazioni; only the endpoint name differs.
        string[] response = WebRequestArgo("votigiornalieri", authorizationHeader);

        if (response[1] == "OK")
        {
            string argoResponse = response[0];
            JSONObject jsonReturned = new JSONObject(argoResponse);
            return jsonReturned;
        }

        return null;
    }//Fine funzione VotiGiornalieri

    /*
     * Ritorna l'intero orario scolastico di chi utilizza il sito, restituendo tutti i dati riguardanti l'orario ( " list": [
    {
    " desAttrOrario ", (indica se ci sono informazioni aggiuntive)
    "decOrdine", (indica l'ordine in cui vengono visualizzate le conoscenze)
    "codMeccOrasc", (è sempre identico)
    "datGiorno", (indica il giorno in cui è previsto di fare una determinata lezione)
    "datGiorno_OLD",
    "decDurataTotale", (tempo necessario a completare l'attività scolastica)
    "cntOrario",
    "desClasse", (indica la classe)
    "decOraInSettimana", (offre informazioni aggiuntive su alcune attività scolastiche)
    "desMattina",  ("S" se c'è scuola la mattina, altrimenti "N")
    "desPomeriggio", ("S" se c è scuola il pomeriggio, altrimenti "N")
    "codDescMateria",  
    "giorno", (giorno in cui si svolgono le attività scolastiche)
    "desCognomeProf",  (cognome del professore)
    "desNomeProf", (nome del professore)
    "desMateria", (iscritta la materia che riguarda le attività scolastiche)
    "codAttivita", (identificativo unico del docente che presiede)
    "oraInizio", (ora di inizio)
    "oraFine", (ora di fine)
    "desAttivita", (descrizione della lezione)
    "codFunzDoc",
    "cntOreArgo"
    }
    ] )
     */
    public JSONObject Orario()
    {
        WebHeaderCollection authorizationHeader = new WebHeaderCollection
        {
            { "x-auth-token", authToken },
            { "x-cod-min", codiceScuola },
            { "x-prg-alunno", prgAlunno }, //ID Univoco di chi usa il sito argo per scuola
            {"x-prg-scheda", prgScheda }, //campo prgScheda
            { "x-prg-scuola", prgScuola }, // Campo prgScuola
        };
        string[] response = WebRequestArgo("orario", authorizationHeader);

        if (response[1] == "OK")
        {
            //Qui ha restituito l'orario
            string argoResponse = response[0];
            JSONObject jsonReturned = new JSONObject(argoResponse);
            return jsonReturned;
        }

        return null;
    }//Fine funzione Orario

    /*
     * Ritorna le ultime assenze che l'utente ha effettuato, restituendo la data della mancanza ( " datGiorno " ), se l'utente ( in questo caso lo studente ) ha giustificato o no ( " giustificataDa " ) e se l'utente debba giustificare o no ( "flgDaGiustificare": false, non deve giustificare; "flgDaGiustificare": true, deve giustificare). 
     */
    private JSONObject Assenze()
    {
        WebHeaderCollection authorizationHeader = new WebHeaderCollection
        {
            { "x-auth-token", authToken },
            { "x-cod-min", codiceScuola },
            { "x-prg-alunno", prgAlunno }, 
            {"x-prg-scheda", prgScheda }, 
            { "x-prg-scuola", prgScuola }, 
        };

        string[] response = WebRequestArgo("assenze", authorizationHeader);

        if (response[1] == "OK")
        {
            string argoResponse = response[0];
            JSONObject jsonReturned = new JSONObject(argoResponse);
            return jsonReturned;
        }

        return null;
    }//Fine funzione Assenze
    /// <summary>
    /// In token mode this returns the token given to the constructor, unless "schede" supplied a
    /// new one.
    /// </summary>
    public string Token
    {
        get { return authToken; }
    }
    public string CodiceScuola
    {
        get { return codiceScuola; }
    }
    public string NomeUtente
    {
        get { return nomeUtente; }
    }
    /// <summary>
    /// In token mode this holds the token that was passed as pswd.
    /// </summary>
    public string Password
    {
        get { return password; }
    }

    /// <summary>
    /// Takes the fifth field of the first entry by position. A null result from Informazioni makes
    /// this throw NullReferenceException.
    /// </summary>
    public string NomeScuola()
    {
        JSONObject jobject = Informazioni();
        return jobject.list[0].list[4].str;
    }//Fine funzione NomeScuola

    /*
     * Parte dal numero di assenze ricevute dalla funzione Assenze, poi sottrae uno per ogni assenza con "flgDaGiustificare" = false e uno per ogni altra assenza che contiene la chiave "giustificataDa".
     */
    public int AssenzeIngiustificate()
    {
        // Example: three absences, one with flgDaGiustificare false and one with a giustificataDa
        // key, give 3 - 1 - 1 = 1. An absence that matches both checks is subtracted once.
        JSONObject json = Assenze();
        int assenze = json.list[0].Count;
        bool[] tolta = new bool[json.list[0].Count];
        for (int j = 0; j < json.list[0].Count; j++)
        {
            for (int y = 0; y < json.list[0].list[j].Count; y++)
            {
                // The single & evaluates both sides, so .b is read for every key, not only for
                // flgDaGiustificare.
                if (json.list[0].list[j].keys[y] == "flgDaGiustificare" & !(json.list[0].list[j].list[y].b))
                {
                    tolta[j] = true;
                    assenze--;
                }
            }
        }
        for (int j = 0; j < json.list[0].Count; j++)
        {
            for (int k = 0; k < json.list[0].list[j].Count; k++)
            {

                if (json.list[0].list[j].keys[k] == "giustificataDa" && !tolta[j])
                {
                    assenze--;
                }
            }
        }
        return assenze;
    }//Fine funzione AssenzeIngiustificate

    /*
     * Chiama il metodo Orario e raccoglie i nomi delle materie, senza ripetizioni, ignorando le voci che non hanno il dato ( NullReferenceException ). Alla fine ordina la lista e la restituisce come array di stringhe.
     */

    public string[] ListaMaterieOrario()
    {
        List<string> listaLezioni = new List<string>();
        string[] arrayLezioni;

        JSONObject json = Orario();

        // Each timetable entry's subject is read from a fixed nested path. A
        // NullReferenceException on that path skips the entry, but other exceptions, such as an
        // out-of-range index, propagate to the caller.
        for (int j = 0; j < json.list[0].list.Count; j++)
        {
            try
            {
                if (!listaLezioni.Contains(json.list[0].list[j].list[4].list[0].list[0].str))
                {
                    listaLezioni.Add(json.list[0].list[j].list[4].list[0].list[0].str);
                    
                    
                    }
            }catch(NullReferenceException e) { }

        }

        // Uses the default culture-aware string comparer, so the array comes back in alphabetical
        // order.
        listaLezioni.Sort();
        // Riempo l'array
        arrayLezioni = listaLezioni.ToArray();

        // Restituisco l'array
        return arrayLezioni;
    }

    /*
     * Chiama il metodo VotiGiornalieri e aggiunge alla lista il nome di ogni materia che ha un voto, senza ripetizioni. Alla fine ordina la lista e la restituisce come array di stringhe.
     */

    public string[] ListaMaterieVoti()
    {
        List<string> listaMaterie = new List<string>();
        string[] arrayMaterie;

        JSONObject json = VotiGiornalieri();

        // The subject name is the second field of each grade entry. Contains is exact and
        // case-sensitive, so "Italiano" and "italiano" would both be listed.
        for (int j = 0; j < json.list[0].list.Count; j++)
        {
            if (!listaMaterie.Contains(json.list[0].list[j].list[1].str))
            {
                listaMaterie.Add(json.list[0].list[j].list[1].str);
            }
        }

        listaMaterie.Sort();
        //riempo l'array
        arrayMaterie = listaMaterie.ToArray();

        // restituisco l'array
        return arrayMaterie;
    }//Fine funzione ListaMaterieVoti


    /*
     * Uso lo stesso metodo dell'array di stringhe con una piccola differenza: Creo la lista di double e uso il nome della materia come parametro per sapere i voti per ogni materia. Aggiungo alla lista i voti della materia, trasformo in array e lo restituisco.
     */
    public double[] ListaVotiMateria(string nomeMateria)
    {
        List<double> listaVotiForMaterie = new List<double>();
        double[] arrayVoti = null;

        JSONObject json = VotiGiornalieri();

        // nomeMateria must equal the second field exactly, and the grade is taken from the seventh
        // field. When nothing matches, ToArray returns an empty array.
        for (int j = 0; j < json.list[0].list.Count; j++)
        {
            if (json.list[0].list[j].list[1].str == nomeMateria)
            {
                listaVotiForMaterie.Add(json.list[0].list[j].list[6].n);
            }
        }

        //riempo l'array
        arrayVoti = listaVotiForMaterie.ToArray();

        // restituisco l'array
        return arrayVoti;
    }

    /*
     * Chiamo il metodo VotiGiornalieri, sommo il valore di ogni chiave "decValore", lo divido per il numero di voti e restituisco la media dei voti in generale.
     */

    public double MediaVotiGenerale()
    {
        double mediaVotiGenerale = 0;

        JSONObject json = VotiGiornalieri();
        for (int j = 0; j < json.list[0].list.Count; j++)
        {
            for (int y = 0; y < json.list[0].list[j].list.Count; y++)
            {
                if (json.list[0].list[j].keys[y] == "decValore")
                {
                    mediaVotiGenerale += json.list[0].list[j].list[y].n;
                }
            }

        }
        // Example: grades 6, 7.5 and 8 give 21.5 / 3 ≈ 7.17. With no grades this is 0/0, which
        // yields NaN instead of throwing.
        mediaVotiGenerale = mediaVotiGenerale / json.list[0].list.Count;

        return mediaVotiGenerale;
    }//Fine funzione MediaVotiGenerale()

    // Chiamo il metodo Informazioni e ne ricavo le informazioni richieste.

    public string Nome()
    {
        // Checks the key at the fixed position before reading it, so a changed layout throws an
        // Exception instead of returning a different field.
        JSONObject json = Informazioni();

        if (json.list[0].list[6].keys[4] == "desNome")
        {
            return json.list[0].list[6].list[4].str;
        }
        else throw new Exception("Impossibile recuperare nome");
    }

    public string Cognome()
    {
        JSONObject json = Informazioni();
        if (json.list[0].list[6].keys[1] == "desCognome")
        {
            return json.list[0].list[6].list[1].str;
        }
        else throw new Exception("Impossibile recuperare cognome");
    }

    public string Classe()
    {
        JSONObject json = Informazioni();

        // Joins two fields by position with a space; for example "3" and "B" give "3 B".
        return json.list[0].list[11].str + " " + json.list[0].list[12].str;
    }

    public void AccessData(JSONObject obj)
    {
        /* Stampa chiavi e valori del json. Quando trova un oggetto o un array richiama se stessa sugli elementi. */
        switch (obj.type)
        {
            case JSONObject.Type.OBJECT:
                // keys and list are parallel: keys[i] names the value in list[i].
                for (int i = 0; i < obj.list.Count; i++)
                {
                    string k = obj.keys[i];
                    JSONObject v = obj.list[i];

                    Debug.Log("KEY: " + k);
                    AccessData(v);
                }
                break;
            // Array items are logged without their index, so only key lines mark where nested
            // objects begin.
            case JSONObject.Type.ARRAY:
                foreach (JSONObject j in obj.list)
                {
                    AccessData(j);
                }
                break;
            case JSONObject.Type.STRING:
                Debug.Log("VAL: " + obj.str);
                break;
            case JSONObject.Type.NUMBER:
                Debug.Log("VAL: " + obj.n);
                break;
            case JSONObject.Type.BOOL:
                Debug.Log("VAL: " + obj.b);
                break;
            case JSONObject.Type.NULL:
                Debug.Log("NULL");
                break;
        }
    }//Fine metodo AccessData
}
