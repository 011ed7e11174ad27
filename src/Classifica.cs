/*
 * Talks to a remote leaderboard through blocking HTTP GET requests: it uploads a score tagged with
 * a per-device key, and downloads either the general board or one school's board as a table of
 * two-string rows. The key is created on the first upload, kept in PlayerPrefs and reused by later
 * uploads until CancellaUserkey deletes it. AccessData walks a parsed JSON tree recursively and
 * logs its keys and values for debugging.
 */
using UnityEngine;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;

public static class Classifica
{
    /// <summary>
    /// The base address must end with a slash because endpoint file names are appended straight
    /// onto it; the environment variable, when set, replaces the built-in default.
    /// </summary>
    private static readonly string CLASSIFICA_URL = Environment.GetEnvironmentVariable("CLASSIFICA_URL") ?? "http://leaderboards.example/leaderboards/";

    public static void CaricaPunteggio(string nome, long punteggio, string nomeScuola)
    {
        string userkey = PlayerPrefs.GetString("Userkey", String.Empty);

        // On the first upload from this device there is no key yet; GeneraUserkey also stores the
        // new key, so later calls read it back from PlayerPrefs.
        if (userkey == String.Empty)
            userkey = GeneraUserkey(10);

        // Text arguments are escaped for the query string, while the score is a number and goes in
        // unchanged.
        HttpWebRequest request = (HttpWebRequest)WebRequest.Create(CLASSIFICA_URL + "caricarisultato.php?userkey=" + Uri.EscapeDataString(userkey) + "&name=" + Uri.EscapeDataString(nome) + "&score=" + punteggio + "&school=" + Uri.EscapeDataString(nomeScuola));

        // Only sending the request matters here; the response body is not read and is closed at
        // once.
        HttpWebResponse response = (HttpWebResponse)request.GetResponse();
        response.Close();
    }

    public static string[,] ScaricaClassificaScuola(string scuola)
    {
        HttpWebRequest request = (HttpWebRequest)WebRequest.Create(CLASSIFICA_URL + "classificajson.php?school="+Uri.EscapeDataString(scuola)+"");

        HttpWebResponse response = (HttpWebResponse)request.GetResponse();
        string risultato;

        using (Stream stream = response.GetResponseStream())
        {
            StreamReader leggioStream = new StreamReader(stream, Encoding.UTF8);
            risultato = leggioStream.ReadToEnd();
        }

        JSONObject classifica = new JSONObject(risultato);

        // Expects a JSON array of two-element arrays; element 0 and element 1 of each row fill the
        // two columns, which GestioneClassifica shows as score and name.
        string[,] classificaFinale = new string[classifica.Count, 2];

        for (int i = 0; i < classifica.Count; ++i)
        {
            classificaFinale[i, 0] = classifica.list[i].list[0].str;
            classificaFinale[i, 1] = classifica.list[i].list[1].str;
        }

        return classificaFinale;
    }

    public static string[,] ScaricaClassificaGenerale()
    {
        HttpWebRequest request = (HttpWebRequest)WebRequest.Create(CLASSIFICA_URL + "classificajson.php");

        HttpWebResponse response = (HttpWebResponse)request.GetResponse();
        string risultato;

        using (Stream stream = response.GetResponseStream())
        {
            StreamReader leggioStream = new StreamReader(stream, Encoding.UTF8);
            risultato = leggioStream.ReadToEnd();
        }

        JSONObject classifica = new JSONObject(risultato);

        // Uses the same row layout as the per-school download; an empty array gives a table with
        // zero rows.
        string[,] classificaFinale = new string[classifica.Count, 2];

        for(int i = 0; i < classifica.Count; ++i)
        {
            classificaFinale[i,0] = classifica.list[i].list[0].str;
            classificaFinale[i,1] = classifica.list[i].list[1].str;
        }

        return classificaFinale;
    }

    /// <summary>
    /// Forgets the stored key, so the next upload generates a fresh one and is sent under a
    /// different identity.
    /// </summary>
    public static void CancellaUserkey()
    {
        PlayerPrefs.DeleteKey("Userkey");
    }
    private static string GeneraUserkey(int lunghezza)
    {
        string userkey = String.Empty;

        using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
        {
            byte[] casuale = new byte[1];
            for (int i = 0; i < lunghezza; ++i)
            {
                // Bytes of 234 and above are redrawn: 234 is 9 × 26, so modulo 26 reaches each
                // letter from exactly nine byte values and the letters stay uniform; for example,
                // byte 27 gives 1, which becomes 'b'.
                do
                    rng.GetBytes(casuale);
                while (casuale[0] >= 234);
                userkey += (char)(97 + casuale[0] % 26);
            }
        }

        PlayerPrefs.SetString("Userkey", userkey);
        PlayerPrefs.Save();
        return userkey;
    }

    public static void AccessData(JSONObject obj)
    {
        switch (obj.type)
        {
            case JSONObject.Type.OBJECT:

                for (int i = 0; i < obj.list.Count; ++i)
                {
                    string key = obj.keys[i];
                    JSONObject j = obj.list[i];
                    Debug.Log("KEY: " + key);

                    AccessData(j);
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
    }
}
