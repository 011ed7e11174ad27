/*
 * Keeps one process-wide login for either the Argo or the Spaggiari school register and forwards
 * every query to whichever user object was set. The tipoRegistro field picks the branch in each
 * getter. It starts unset, is set once by UtenteArgo or UtenteSpaggiari, and goes back to unset
 * only through CancellaSalvataggio. Setting a user also writes its credentials to PlayerPrefs, and
 * RecuperaSalvataggio reads them back to rebuild the user through the same setter. When no
 * register is set, getters log and return null, or 0 for numbers.
 */
using UnityEngine;

public static class GiocatoreDalLogin {

    private const int NONIMPOSTATO = -1;
    private const int ARGO = 0;
    private const int SPAGGIARI = 1;

    /// <summary>
    /// This is the only thing the getters test. ARGO means utenteArgo is the live field and
    /// SPAGGIARI means utenteSpaggiari is. The fields themselves are never cleared, so a stale
    /// object can still be referenced after a reset.
    /// </summary>
    private static int tipoRegistro = NONIMPOSTATO;
    private static UtenteArgo utenteArgo;
    private static UtenteSpaggiari utenteSpaggiari;

    public static bool Configurato() {
        if (tipoRegistro == NONIMPOSTATO) {
            return false;
        }

        return true;
    }

    public static void CancellaSalvataggio() {
        // DeleteAll removes every PlayerPrefs key, not only the login keys. Resetting tipoRegistro
        // is what lets a setter accept a new user afterwards.
        PlayerPrefs.DeleteAll();
        tipoRegistro = NONIMPOSTATO;
    }

    public static bool RecuperaSalvataggio() {
        // The -1 default separates a missing key from a stored register. A stored value other than
        // 0 or 1 falls through to the final false.
        if (PlayerPrefs.GetInt("tipoRegistro", NONIMPOSTATO) == NONIMPOSTATO) {
            return false;
        }

        if (PlayerPrefs.GetInt("tipoRegistro") == ARGO) {
            // Restoring goes through the setter, so it only takes effect while tipoRegistro is
            // still unset. If a register is already set, the setter just logs, yet this method
            // still returns true.
            UtenteArgo(new UtenteArgo(PlayerPrefs.GetString("codiceScuola"), PlayerPrefs.GetString("nomeUtente"), PlayerPrefs.GetString("token"), true));
            utenteArgo.AssenzeIngiustificate();
            return true;
        }

        if (PlayerPrefs.GetInt("tipoRegistro") == SPAGGIARI) {
            UtenteSpaggiari(new UtenteSpaggiari(PlayerPrefs.GetString("nomeUtente"), PlayerPrefs.GetString("password"), false));
            return true;
        }

        return false;
    }

    public static void UtenteArgo(UtenteArgo utenteArgo) {
        // Only the first setter call after startup or after CancellaSalvataggio is accepted. Any
        // later call, for either register, changes nothing and only logs.
        if (tipoRegistro == NONIMPOSTATO) {
            GiocatoreDalLogin.utenteArgo = utenteArgo;
            tipoRegistro = ARGO;

            // These keys are exactly what RecuperaSalvataggio reads back. The nomeUtente key is
            // shared by both registers, so whichever register was saved last owns it.
            PlayerPrefs.SetInt("tipoRegistro", tipoRegistro);

            PlayerPrefs.SetString("codiceScuola", utenteArgo.CodiceScuola);
            PlayerPrefs.SetString("nomeUtente", utenteArgo.NomeUtente);
            PlayerPrefs.SetString("token", utenteArgo.Token);

            Debug.Log("Argo");
        }
        else {
            Debug.Log("Registro già impostato su Argo!");
        }
    }

    public static void UtenteSpaggiari(UtenteSpaggiari utenteSpaggiari) {
        if (tipoRegistro == NONIMPOSTATO) {
            GiocatoreDalLogin.utenteSpaggiari = utenteSpaggiari;
            tipoRegistro = SPAGGIARI;

            PlayerPrefs.SetInt("tipoRegistro", tipoRegistro);

            // Spaggiari stores a password where Argo stores a token, which is why its restore path
            // reads the password key.
            PlayerPrefs.SetString("nomeUtente", utenteSpaggiari.NomeUtente());
            PlayerPrefs.SetString("password", utenteSpaggiari.Password());

            Debug.Log("Spaggiari");
        }
        else {
            Debug.Log("Registro già impostato su Spaggiari!");
        }
    }

    public static string CodiceScuola() {
        // Only Argo has a school code, so a Spaggiari login also gets null here.
        if (tipoRegistro == ARGO) {
            return utenteArgo.CodiceScuola;
        }

        Debug.Log("Il codice scuola non esiste per questo registro o registro non impostato!");
        return null;
    }

    public static string NomeUtente() {
        if (tipoRegistro == ARGO) {
            return utenteArgo.NomeUtente;
        }

        if (tipoRegistro == SPAGGIARI) {
            return utenteSpaggiari.NomeUtente();
        }

        Debug.Log("Registro non impostato!");
        return null;
    }

    public static string Token() {
        if (tipoRegistro == ARGO) {
            return utenteArgo.Token;
        }

        if (tipoRegistro == SPAGGIARI) {
            return utenteSpaggiari.Token();
        }

        Debug.Log("Registro non impostato!");
        return null;
    }

    public static string Nome() {
        if (tipoRegistro == ARGO) {
            return utenteArgo.Nome();
        }

        if (tipoRegistro == SPAGGIARI) {
            return utenteSpaggiari.Nome();
        }

        Debug.Log("Registro non impostato!");
        return null;
    }

    public static string Cognome() {
        if (tipoRegistro == ARGO) {
            return utenteArgo.Cognome();
        }

        if (tipoRegistro == SPAGGIARI) {
            return utenteSpaggiari.Cognome();
        }

        Debug.Log("Registro non impostato!");
        return null;
    }

    public static string Classe() {
        if (tipoRegistro == ARGO) {
            return utenteArgo.Classe();
        }

        if (tipoRegistro == SPAGGIARI) {
            return utenteSpaggiari.Classe();
        }

        Debug.Log("Registro non impostato!");
        return null;
    }

    public static double MediaVotiGenerale() {
        if (tipoRegistro == ARGO) {
            return utenteArgo.MediaVotiGenerale();
        }

        if (tipoRegistro == SPAGGIARI) {
            return utenteSpaggiari.MediaVotiGenerale();
        }

        Debug.Log("Registro non impostato!");
        // 0 serves as the unset result, so a caller cannot tell it apart from a real average of 0
        // without checking Configurato first.
        return 0;
    }

    public static string[] ListaMaterieVoti() {
        if (tipoRegistro == ARGO) {
            return utenteArgo.ListaMaterieVoti();
        }

        if (tipoRegistro == SPAGGIARI) {
            return utenteSpaggiari.ListaMaterieVoti();
        }

        Debug.Log("Registro non impostato!");
        return null;
    }

    public static double[] ListaVotiMateria(string materia) {
        if (tipoRegistro == ARGO) {
            return utenteArgo.ListaVotiMateria(materia);
        }

        if (tipoRegistro == SPAGGIARI) {
            return utenteSpaggiari.ListaVotiMateria(materia);
        }

        Debug.Log("Registro non impostato!");
        return null;
    }

    public static int AssenzeIngiustificate() {
        if (tipoRegistro == ARGO) {
            return utenteArgo.AssenzeIngiustificate();
        }

        if (tipoRegistro == SPAGGIARI) {
            return utenteSpaggiari.AssenzeIngiustificate();
        }

        Debug.Log("Registro non impostato!");
        // As with the average, 0 is returned both for an unset register and for a user with no
        // unjustified absences.
        return 0;
    }

    public static string NomeScuola() {
        string nomeScuola;
        string nomeScuolaFinale = string.Empty;

        if (tipoRegistro == ARGO) {
            nomeScuola = utenteArgo.NomeScuola();
        }
        else if (tipoRegistro == SPAGGIARI) {
            nomeScuola = utenteSpaggiari.NomeScuola();
        }
        else {
            Debug.Log("Registro non impostato!");
            return null;
        }

        // Copies every character except a backslash, so a returned name like "a\b" comes back as
        // "ab". No other characters are changed.
        for (int i = 0; i < nomeScuola.Length; i++) {
            if (nomeScuola[i] != '\\') {
                nomeScuolaFinale += nomeScuola[i];
            }
        }

        return nomeScuolaFinale;
    }

}
