/*
 * Reads one agency's CinetPay access settings from the AGENCE table into a clsAgence, turning each
 * missing column or missing row into empty strings rather than nulls.
 */
using System.Data;
using TontineMobile.BOJ;
using TontineMobile.WSTOOLS;

namespace TontineMobile.WSBLL
{
    /// <summary>
    /// Parametres des agences
    /// </summary>
    public class clsParametreWSBLL
    {
        //------------------------------------------------------------------------------
        //Acces de l'agence a CinetPay (cle d'API, mot de passe, adresse de notification) : OE_PARAM = { AG_CODEAGENCE }
        //------------------------------------------------------------------------------
        public clsAgence pvgTableLabelAgenceCrypter(clsDonnee clsDonnee, clsObjetEnvoi clsObjetEnvoi)
        {
            // OE_PARAM is passed whole as the value array, so its first item must be the agency
            // code matching @AG_CODEAGENCE.
            DataTable vlpTable = clsDonnee.pvgExecuterRequeteDataSet(
                "SELECT AG_CODEAGENCE, IFNULL(AG_CINETAPIKEY, '') AS AG_CINETAPIKEY, IFNULL(AG_CINETAPIPWD, '') AS AG_CINETAPIPWD, IFNULL(AG_CINETURLNOTIFICATIONTONTINE, '') AS AG_CINETURLNOTIFICATIONTONTINE " +
                "FROM AGENCE WHERE AG_CODEAGENCE = @AG_CODEAGENCE", new object[] { "@AG_CODEAGENCE" }, clsObjetEnvoi.OE_PARAM).Tables[0];
            // Defaults are set before the row check, so an unknown agency still yields an object
            // carrying the requested code and three empty strings.
            clsAgence clsAgence = new clsAgence { AG_CODEAGENCE = clsObjetEnvoi.OE_PARAM[0], AG_CINETAPIKEY = "", AG_CINETAPIPWD = "", AG_CINETURLNOTIFICATIONTONTINE = "" };
            if (vlpTable.Rows.Count == 0) return clsAgence;
            clsAgence.AG_CINETAPIKEY = vlpTable.Rows[0]["AG_CINETAPIKEY"].ToString();
            clsAgence.AG_CINETAPIPWD = vlpTable.Rows[0]["AG_CINETAPIPWD"].ToString();
            clsAgence.AG_CINETURLNOTIFICATIONTONTINE = vlpTable.Rows[0]["AG_CINETURLNOTIFICATIONTONTINE"].ToString();
            return clsAgence;
        }
    }
}
