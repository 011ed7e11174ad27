using System.Collections.Generic;
using UnityEngine;

internal class Materia
    {
        private string nomeMateria;
        private double[] voti;
        private double media;
        public Materia(string nomeMateria, double[] voti)
        {
            this.nomeMateria = nomeMateria;
            this.voti = voti;
            foreach (double votoFloat in voti)
            {
                media += votoFloat;
            }
            media /= voti.Length;
        }

        public double[] Voti
        {
            get
            {
                return voti;
            }
        }
    }

public class Libretto
{
    /// <summary>
    /// Classificatore del libretto
    /// </summary>
    private List<Materia> listaMaterie;

    /// <summary>
    /// media dei voti calcolata in precedenza
    /// </summary>
    private double mediaProva;

    /// <summary>
    /// Chiede i dati all'utente dal login e li formatta in utilizzo locale.
    /// </summary>
    /// <param name="utenteArgo"></param>
    public Libretto(UtenteArgo utenteArgo)
    {
        mediaProva = utenteArgo.MediaVotiGenerale();
    }

    public double MediaVoti
    {
        get
        {
            return mediaProva;
        }
    }
}
