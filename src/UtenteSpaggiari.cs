/*
 * Logs into the Spaggiari register REST service with a JSON POST, then reads grades, absences and
 * the student card with authenticated GETs. The constructor stores the token and a numeric user
 * code taken from the login reply. Every GET builds its path from that code and sends the token,
 * so a successful login must come first. Each reader issues its own request, parses the body with
 * JSONObject and picks fields by position.
 */
using System.Net;
using System.Text;
using System.IO;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using UnityEngine;
using System.Collections.Generic;
using System;

public class UtenteSpaggiari 
{
    private static readonly string API_URL = Environment.GetEnvironmentVariable("SPAGGIARI_API_URL") ?? "https://web.spaggiari.eu/rest/v1/";
    private const string API_KEY = "<SPAGGIARI_API_KEY>";

    /// <summary>
    /// Sent as Z-Auth-Token on every GET.
    /// </summary>
    private string token;
    /// <summary>
    /// Digits of the first login field, used in every students/{code}/... path.
    /// </summary>
    private string codiceUtente;
    private string nomeUtente;
    private string password;
    private string nome, cognome;

    public UtenteSpaggiari(string username, string pswd, bool loginwithtoken = false)
    {
        if (!loginwithtoken)
        {
            // Set before the POST so that the login request already uses this class's callback.
            ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(MyRemoteCertificateValidationCallback);

            string[] response = WebRequestSpaggiariPOST("auth/login", username, pswd);
            Debug.Log(response[1]);
            if(response[1] == "OK")
            {
                JSONObject jsonReturned = new JSONObject(response[0]);
                
                // The first field of the reply is read by position.
                String codice = jsonReturned.list[0].str;
                
                // Keeps only the digits, in order; for example "AB12C3" becomes "123".
                // codiceUtente starts null, and C# concatenation treats null as empty, so the
                // first digit begins the string.
                for(int i = 0; i<codice.Length; i++)
                {
                    if(codice[i] >= '0' && codice[i] <='9')
                    {
                        
                        codiceUtente += codice[i].ToString();
                        
                    }
                }
                nomeUtente = username;
                // Name, surname and token are the second, third and fourth fields, read by
                // position.
                nome = jsonReturned.list[1].str;
                cognome = jsonReturned.list[2].str;
                token = jsonReturned.list[3].str;
               
                password = pswd;

                Debug.Log(nome + cognome + codiceUtente);
            }

        }
    }// costruttore

    // metodo serve per controllare se ci sono errori.
    public bool MyRemoteCertificateValidationCallback(System.Object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
    {
        bool isOk = true;
        // If there are errors in the certificate chain, look at each error to determine the cause.
        if (sslPolicyErrors != SslPolicyErrors.None)
        {
            // Any policy error other than RemoteCertificateChainErrors refuses the connection at
            // once; the remaining steps mirror the callback in UtenteArgo.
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

    // Con questo metodo faccio una WebRequest e mediante il metodo POST specificato in segisto ( headerFields.Add("Z-Dev-ApiKey", API_KEY); ) e con la variabile string[ username, password ] ritorna un array stringhe con informazioni e stati della richiesta.
    private string[] WebRequestSpaggiariPOST(string request, string username, string password, WebHeaderCollection auxiliaryHeader = null, string auxiliaryQuery = null)
    {
        // Both classes write this static slot, so the last assignment applies process-wide.
        ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(MyRemoteCertificateValidationCallback);

        //Dichiarazione della richiesta
        HttpWebRequest webrequest = (HttpWebRequest)WebRequest.Create(API_URL + request + "?" + auxiliaryQuery);

        // The credentials travel in the JSON body, not in the query string.
        webrequest.Method = "POST";
        webrequest.ContentType = "application/json";

        //API_KEY standard, diversa per ogni tipo di utente
        webrequest.Headers.Add("Z-Dev-ApiKey", API_KEY);
        webrequest.UserAgent = "zorro/1.0";

        //Aggiungo l'header in caso non fosse nullo     
        if(auxiliaryHeader != null)
            webrequest.Headers.Add(auxiliaryHeader);

        //API vuole username e password in un json
        string postData = "{\"pass\":\"" + EscapeJson(password) + "\",\"uid\":\"" + EscapeJson(username) + "\"}";
        // ContentLength must be set before GetRequestStream and must equal the number of bytes
        // written. Both values come from the same string and the same UTF-8 encoding.
        webrequest.ContentLength = Encoding.UTF8.GetByteCount(postData);

        //Scrivo il post request
        Stream reqStream = webrequest.GetRequestStream();
        byte[] byteArray = Encoding.UTF8.GetBytes(postData);
        reqStream.Write(byteArray, 0, byteArray.Length);
        // Closing the request stream completes the body before GetResponse is called.
        reqStream.Close();
        
        // Error statuses raise WebException, which propagates out of the constructor.
        HttpWebResponse response = (HttpWebResponse)webrequest.GetResponse();
        var statusCode = response.StatusCode.ToString();

        string toReturn;

        using (Stream s = response.GetResponseStream())
        {
            StreamReader sr = new StreamReader(s, Encoding.UTF8);
            toReturn = sr.ReadToEnd();
        }

        //Ritorno a CreaUutente
        string[] toReturnArray = { toReturn, statusCode };
        return toReturnArray;
    }//Fine WebRequestSpaggiariPOST

    // Rende sicuro un valore da inserire in una stringa json
    private static string EscapeJson(string value)
    {
        if (value == null)
            return null;
        // Backslashes are doubled before quotes are escaped; in the reverse order, the backslashes
        // added for quotes would be doubled too. Example: a"b\ becomes a\"b\\.
        return value.Replace("\\", "\\\\").Replace("\"", "\\\"");
    }

    // Estrae informazioni dal sito Spaggiari, stesso funzionamento sopra, però con il metodo GET e il token di login.
    private string[] WebRequestSpaggiariGET(string request, WebHeaderCollection auxiliaryHeader = null, string auxiliaryQuery = null)
    {
        ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(MyRemoteCertificateValidationCallback);

        //Dichiarazione della richiesta
        HttpWebRequest webrequest = (HttpWebRequest)HttpWebRequest.Create(API_URL + request + "?" + auxiliaryQuery);

        Debug.Log(webrequest.RequestUri);

        //Metodo GET
        webrequest.Method = "GET";
        webrequest.ContentType = "application/json";
        //API_KEY standard
        webrequest.Headers.Add("Z-Dev-ApiKey", API_KEY);
        webrequest.UserAgent = "zorro/1.0";
        //zToken è il token fornitoci all'atto di login
        webrequest.Headers.Add("Z-Auth-Token", token);
        
        //Aggiungo l'header in caso non fosse nullo
        if (auxiliaryHeader != null)
            webrequest.Headers.Add(auxiliaryHeader);


        // Blocks the calling thread until the reply arrives.
        HttpWebResponse response = (HttpWebResponse)webrequest.GetResponse();

        var statusCode = response.StatusCode.ToString();

        string toReturn;

        using (Stream s = response.GetResponseStream())
        {
            StreamReader sr = new StreamReader(s, Encoding.UTF8);
            toReturn = sr.ReadToEnd();
        }

        //Ritorno a CreaUutente
        string[] toReturnArray = { toReturn, statusCode };
        return toReturnArray;
    }


    /*
     * Chiamo la funzione WebRequestSpaggiariGET con students/" + codiceUtente + "/grades per avere tutti i voti dello studente, prendo il nome della materia di ogni voto senza ripetizioni e chiamo sort ( che mette le materie in ordine alfabetico ).
     */

    public string[] ListaMaterieVoti()
    {
        List<string> listaMaterie = new List<string>();
        string[] arrayMaterie; 

        // Parses the body without checking the status name in [1]. The grades are the entries of
        // the first top-level value, and each entry's third field is the subject name.
        JSONObject json = new JSONObject(WebRequestSpaggiariGET("students/" + codiceUtente + "/grades")[0]);
        for(int j = 0; j < json.list[0].Count; j++)
        {
            if(!listaMaterie.Contains(json.list[0].list[j].list[2].str))
            {
                listaMaterie.Add(json.list[0].list[j].list[2].str);
            }
        }

        // Default culture-aware sort, so the subjects come back in alphabetical order.
        listaMaterie.Sort();
        //riempo l'array
        arrayMaterie = listaMaterie.ToArray();

        return arrayMaterie;
    }
    /*
     * Svolgo la funzione MediaVotiGenerale vedendo tutti i voti ( conto gli elementi semplicemente ) e divido per il numero di voti che ho perché mi serve la media dei voti generali di tutte le materie e il voto in ogni oggetto json al la posizione [6].
     */
    public double MediaVotiGenerale()
    {
        JSONObject json = new JSONObject(WebRequestSpaggiariGET("students/" + codiceUtente + "/grades")[0]);
        double mediaVotiGenerale = 0;

        for(int j = 0; j < json.list[0].Count; j++)
        {
            mediaVotiGenerale += json.list[0].list[j].list[6].n;
        }
        // Sums each grade's seventh field and divides by the number of entries; for example 5, 6.5
        // and 9 give 20.5 / 3 ≈ 6.83. With no grades this is 0/0, which yields NaN.
        mediaVotiGenerale = mediaVotiGenerale / (json.list[0].Count);
        return mediaVotiGenerale;
    }

    public double[] ListaVotiMateria(string materia)
    {
        List<double> listaVotiForMaterie = new List<double>();
        double[] arrayVoti = null;

        JSONObject json = new JSONObject(WebRequestSpaggiariGET("students/" + codiceUtente + "/grades")[0]);
        for (int j = 0; j < json.list[0].Count; j++)
        {
            // Exact, case-sensitive match on the third field; when nothing matches, an empty array
            // is returned.
            if(json.list[0].list[j].list[2].str == materia)
            {
                listaVotiForMaterie.Add(json.list[0].list[j].list[6].n);
            }
        }
        //raimpo l'array
        arrayVoti = listaVotiForMaterie.ToArray();

        return arrayVoti;
    }

    /*
     * Studia il json cosi da trovare tutte le ore di assenze da tutta la serie di elementi del json. Ritorna le assenze non ancora giustificate.
     */
    public int AssenzeIngiustificate()
    {
        JSONObject json = new JSONObject(WebRequestSpaggiariGET("students/" + codiceUtente + "/absences/details")[0]);
        int assenze = json.list[0].Count;
        for (int j = 0; j < json.list[0].Count; j++)
        {
            for (int y = 0; y < json.list[0].list[j].Count; y++)
            {
                // Toglie le assenze già giustificate
                if (json.list[0].list[j].keys[y] == "isJustified" && json.list[0].list[j].list[y].b)
                {
                    assenze--;
                }
            }
        }
        return assenze;
    }//Fine funzione AssenzeIngiustificate

    /*
     * Ottengo il nome della scuola chiamando il metodo WebRequestSpaggiariGET con students/" + codiceUtente + "/card e unendo due campi della scheda.
     */
    public string NomeScuola()
    {
        Debug.Log("Alla ricerca di nemo");
        JSONObject json = new JSONObject(WebRequestSpaggiariGET("students/" + codiceUtente + "/card")[0]);
        // Joins the twelfth and eleventh card fields, in that order, with " - " between them.
        return json.list[0].list[11].str + " - " + json.list[0].list[10].str;
    }

    public string NomeUtente()
    {
        return nomeUtente;
    }
    public string Nome()
    {
        return nome;
    }

    public string Cognome()
    {
        return cognome;
    }

    public string Token()
    {
        return token;
    }

    public string Password()
    {
        return password;
    }

    public string Classe() { return string.Empty; }

    // metodo per stampare le informazioni a video. Utile a mettere in archivio le informazioni e usare per le funzioni successive
    public void AccessData(JSONObject obj)
    {
        // Same recursive console dump as UtenteArgo.AccessData: each key is logged before its
        // value, and arrays are walked item by item.
        switch (obj.type)
        {
            case JSONObject.Type.OBJECT:
                for (int i = 0; i < obj.list.Count; i++)
                {
                    string k = obj.keys[i];
                    JSONObject v = obj.list[i];

                    Debug.Log("KEY: " + k);
                    AccessData(v);
                }
                break;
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
