/*
 * Provides shared helpers for numbering, operator and agency lookups and accounting entries, plus
 * the SMS-driven cash operation built on them. A piece is numbered once with pvpNumeroPiece. Each
 * of its lines is then written by pvpAjouterMouvement from a ten-value header array plus the
 * line's own values, so all lines of one piece share number, date and label. pvgSMSTraitement
 * checks the operation type and the optional client, writes a two-line piece with opposite senses,
 * and returns the client identifiers, the piece and the SMS text from a template.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TontineMobile.BOJ;
using TontineMobile.WSTOOLS;

namespace TontineMobile.WSBLL
{
    /// <summary>
    /// Regles de gestion des operations et de leurs mouvements comptables
    /// </summary>
    public partial class clsTontinewebWSBLL
    {
        #region Outils
        //------------------------------------------------------------------------------
        //Code suivant de l'agence dans la colonne (ou sa partie numerique) de la table
        //------------------------------------------------------------------------------
        private long pvpCodeSuivant(clsDonnee clsDonnee, string vppTable, string vppColonne, string AG_CODEAGENCE)
        {
            // The column or expression is cast to integer so the maximum is numeric: codes
            // "00000009" and "00000010" give 10. An agency with no rows gives 0 + 1 = 1. Table and
            // column are placed into the SQL text as they are, which is how pvpSouscrire can pass
            // a SUBSTR expression.
            return Convert.ToInt64(clsDonnee.pvgExecuterRequeteScalaire(
                "SELECT IFNULL(MAX(CAST(" + vppColonne + " AS INTEGER)), 0) + 1 FROM " + vppTable + " WHERE AG_CODEAGENCE = @AG_CODEAGENCE",
                new object[] { "@AG_CODEAGENCE" }, new object[] { AG_CODEAGENCE }));
        }

        //------------------------------------------------------------------------------
        //Numero de piece suivant de l'agence
        //------------------------------------------------------------------------------
        private string pvpNumeroPiece(clsDonnee clsDonnee, string AG_CODEAGENCE)
        {
            // The piece number is the agency's highest MC_NUMPIECE plus one, unpadded (17 gives
            // "18"). It must be taken once per piece, before the piece's lines are written, so
            // that both lines share it.
            return pvpCodeSuivant(clsDonnee, "MOUVEMENTCOMPTABLE", "MC_NUMPIECE", AG_CODEAGENCE).ToString();
        }

        //------------------------------------------------------------------------------
        //Point de vente de l'operateur ("" sans operateur connu)
        //------------------------------------------------------------------------------
        private string pvpPointVenteOperateur(clsDonnee clsDonnee, string OP_CODEOPERATEUR)
        {
            // Convert.ToString gives "" for a null or DBNull result, so an unknown operator, or
            // one without a point of sale, yields "".
            return Convert.ToString(clsDonnee.pvgExecuterRequeteScalaire("SELECT PV_CODEPOINTVENTE FROM OPERATEUR WHERE OP_CODEOPERATEUR = @OP_CODEOPERATEUR",
                new object[] { "@OP_CODEOPERATEUR" }, new object[] { OP_CODEOPERATEUR }));
        }

        //------------------------------------------------------------------------------
        //Messagerie de l'agence : { AG_EMAIL, AG_EMAILMOTDEPASSE } ("" sans agence connue)
        //------------------------------------------------------------------------------
        private string[] pvpMessagerieAgence(clsDonnee clsDonnee, string AG_CODEAGENCE)
        {
            // This reuses the agency loader with a one-element OE_PARAM; only the first row's two
            // columns are read.
            DataTable vlpAgence = pvgChargerDansDataSetAgence(clsDonnee, new clsObjetEnvoi { OE_PARAM = new string[] { AG_CODEAGENCE } }).Tables[0];
            // The result always has two elements, so callers index [0] and [1] without checking.
            return vlpAgence.Rows.Count == 0 ? new string[] { "", "" } : new string[] { vlpAgence.Rows[0]["AG_EMAIL"].ToString(), vlpAgence.Rows[0]["AG_EMAILMOTDEPASSE"].ToString() };
        }

        //------------------------------------------------------------------------------
        //Une ligne (mouvement) de la piece; vppPiece = { AG_CODEAGENCE, MC_NUMPIECE, MC_DATEPIECE (aaaa-mm-jj), PV_CODEPOINTVENTE,
        //TO_CODETYPEOPERATION, MC_LIBELLE, MC_REFERENCEPIECE, MC_NOMTIERS, PI_CODEPIECE, MC_NUMPIECETIERS }
        //------------------------------------------------------------------------------
        private void pvpAjouterMouvement(clsDonnee clsDonnee, object[] vppPiece, int MC_NUMSEQUENCE, string CO_CODECOMPTE, string CL_IDCLIENT, string CT_IDCARTE, string OP_CODEOPERATEUR, string MC_SENS, double MC_MONTANT)
        {
            // The array holds the ten header values plus eight line values, i.e. 18 values for the
            // documented header, and these match the 18 names below by position. A header of any
            // other length would shift every line value onto the wrong parameter.
            object[] vlpValeurParametre = new object[vppPiece.Length + 8];
            vppPiece.CopyTo(vlpValeurParametre, 0);
            // MC_DATESAISIE is the server's local clock at insert time, whereas MC_DATEPIECE comes
            // from the header.
            new object[] { MC_NUMSEQUENCE, CO_CODECOMPTE, CL_IDCLIENT, CT_IDCARTE, OP_CODEOPERATEUR, MC_SENS, MC_MONTANT, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") }.CopyTo(vlpValeurParametre, vppPiece.Length);
            clsDonnee.pvgExecuterRequete(
                "INSERT INTO MOUVEMENTCOMPTABLE (AG_CODEAGENCE, MC_NUMPIECE, MC_DATEPIECE, PV_CODEPOINTVENTE, TO_CODETYPEOPERATION, MC_LIBELLE, MC_REFERENCEPIECE, MC_NOMTIERS, PI_CODEPIECE, MC_NUMPIECETIERS, " +
                "MC_NUMSEQUENCE, CO_CODECOMPTE, CL_IDCLIENT, CT_IDCARTE, OP_CODEOPERATEUR, MC_SENS, MC_MONTANT, MC_DATESAISIE) VALUES (@AG_CODEAGENCE, @MC_NUMPIECE, @MC_DATEPIECE, @PV_CODEPOINTVENTE, @TO_CODETYPEOPERATION, " +
                "@MC_LIBELLE, @MC_REFERENCEPIECE, @MC_NOMTIERS, @PI_CODEPIECE, @MC_NUMPIECETIERS, @MC_NUMSEQUENCE, @CO_CODECOMPTE, @CL_IDCLIENT, @CT_IDCARTE, @OP_CODEOPERATEUR, @MC_SENS, @MC_MONTANT, @MC_DATESAISIE)",
                new object[] { "@AG_CODEAGENCE", "@MC_NUMPIECE", "@MC_DATEPIECE", "@PV_CODEPOINTVENTE", "@TO_CODETYPEOPERATION", "@MC_LIBELLE", "@MC_REFERENCEPIECE", "@MC_NOMTIERS", "@PI_CODEPIECE", "@MC_NUMPIECETIERS",
                    "@MC_NUMSEQUENCE", "@CO_CODECOMPTE", "@CL_IDCLIENT", "@CT_IDCARTE", "@OP_CODEOPERATEUR", "@MC_SENS", "@MC_MONTANT", "@MC_DATESAISIE" },
                vlpValeurParametre);
        }

        /// <summary>
        /// The trailing space lets a WHERE clause be appended directly.
        /// </summary>
        private const string pvpColonnesMouvement = "SELECT AG_CODEAGENCE, MC_NUMPIECE, MC_NUMSEQUENCE, MC_DATEPIECE, PV_CODEPOINTVENTE, CO_CODECOMPTE, CL_IDCLIENT, CT_IDCARTE, OP_CODEOPERATEUR, " +
            "TO_CODETYPEOPERATION, MC_LIBELLE, MC_REFERENCEPIECE, MC_NOMTIERS, MC_SENS, MC_MONTANT FROM MOUVEMENTCOMPTABLE ";

        //------------------------------------------------------------------------------
        //Lignes de la piece de l'agence (recu)
        //------------------------------------------------------------------------------
        private List<clsReedition> pvpReedition(clsDonnee clsDonnee, string LG_CODELANGUE, string AG_CODEAGENCE, string MC_NUMPIECE)
        {
            return pvpListe<clsReedition>(clsDonnee, LG_CODELANGUE,
                pvpColonnesMouvement + "WHERE AG_CODEAGENCE = @AG_CODEAGENCE AND MC_NUMPIECE = @MC_NUMPIECE ORDER BY MC_NUMSEQUENCE",
                new object[] { "@AG_CODEAGENCE", "@MC_NUMPIECE" }, new object[] { AG_CODEAGENCE, MC_NUMPIECE });
        }
        #endregion

        #region Operations de caisse signalees par SMS
        //------------------------------------------------------------------------------
        //Operation de caisse du type de SMS (15 depot, 16 retrait, ...) : une piece de deux mouvements, le compte du client
        //(ou la caisse de l'operateur sans client) au sens du type, et en contrepartie la caisse de l'operateur
        //(de l'operateur guichet s'il est donne); le message du SMS du client
        //------------------------------------------------------------------------------
        public List<clsMiccomptewebmotpasseoublie> pvgSMSTraitement(clsDonnee clsDonnee, string LG_CODELANGUE, string AG_CODEAGENCE, string TE_CODESMSTYPEOPERATION, string CL_CODECLIENT, string DATEJOURNEE,
            string MONTANTOPERATION, string MC_LIBELLE, string MC_REFERENCEPIECE, string SM_TELEPHONE, string PI_CODEPIECE, string PI_NUMPIECE, string MC_NOMTIERS, string OP_CODEOPERATEUR, string OP_CODEOPERATEURGUICHET)
        {
            // TE_SENS gives the sense of the client line, TE_LIBELLE the default label, and
            // TE_ENVOISMS the send flag returned to the caller.
            DataTable vlpType = clsDonnee.pvgExecuterRequeteDataSet("SELECT TE_LIBELLE, TE_SENS, TE_ENVOISMS FROM SMSTYPEOPERATION WHERE TE_CODESMSTYPEOPERATION = @TE_CODESMSTYPEOPERATION",
                new object[] { "@TE_CODESMSTYPEOPERATION" }, new object[] { TE_CODESMSTYPEOPERATION }).Tables[0];
            // An unknown operation type returns MSB0034 before anything is written.
            if (vlpType.Rows.Count == 0)
                return new List<clsMiccomptewebmotpasseoublie> { pvpErreur<clsMiccomptewebmotpasseoublie>(clsDonnee, LG_CODELANGUE, "MSB0034") };

            // These are the defaults for an operation without a client; the client line is then
            // written with an empty account and client.
            clsMiccomptewebmotpasseoublie clsMiccomptewebmotpasseoublie = new clsMiccomptewebmotpasseoublie { CL_IDCLIENT = "", CO_CODECOMPTE = "", CL_TELEPHONE = "" };
            if (!string.IsNullOrEmpty(CL_CODECLIENT))
            {
                // The account is the client's smallest CO_CODECOMPTE, or '' when the client has
                // none; the phone is '' when unset.
                DataTable vlpClient = clsDonnee.pvgExecuterRequeteDataSet(
                    "SELECT C.CL_IDCLIENT, IFNULL(C.CL_TELEPHONE, '') AS CL_TELEPHONE, IFNULL((SELECT MIN(CO_CODECOMPTE) FROM MICCOMPTE WHERE CL_IDCLIENT = C.CL_IDCLIENT), '') AS CO_CODECOMPTE " +
                    "FROM MICCLIENT C WHERE C.AG_CODEAGENCE = @AG_CODEAGENCE AND C.CL_CODECLIENT = @CL_CODECLIENT",
                    new object[] { "@AG_CODEAGENCE", "@CL_CODECLIENT" }, new object[] { AG_CODEAGENCE, CL_CODECLIENT }).Tables[0];
                // An unknown client code in the agency returns WSB0009.
                if (vlpClient.Rows.Count == 0)
                    return new List<clsMiccomptewebmotpasseoublie> { pvpErreur<clsMiccomptewebmotpasseoublie>(clsDonnee, LG_CODELANGUE, "WSB0009") };
                // The mapped row replaces the default object before any other field is set, so
                // nothing set earlier is lost.
                clsMiccomptewebmotpasseoublie = pvpLigneVersObjet<clsMiccomptewebmotpasseoublie>(vlpClient.Rows[0]);
            }
            // A phone given with the request overrides the client's stored one.
            if (!string.IsNullOrEmpty(SM_TELEPHONE)) clsMiccomptewebmotpasseoublie.CL_TELEPHONE = SM_TELEPHONE;

            // Both parses use the current culture and throw on invalid input before the piece
            // number is taken or anything is written.
            DateTime MC_DATEPIECE = DateTime.Parse(DATEJOURNEE);
            double MC_MONTANT = double.Parse(MONTANTOPERATION);
            string TE_SENS = vlpType.Rows[0]["TE_SENS"].ToString();
            clsMiccomptewebmotpasseoublie.AG_CODEAGENCE = AG_CODEAGENCE;
            clsMiccomptewebmotpasseoublie.OP_CODEOPERATEUR = OP_CODEOPERATEUR;
            clsMiccomptewebmotpasseoublie.PV_CODEPOINTVENTE = pvpPointVenteOperateur(clsDonnee, OP_CODEOPERATEUR);
            clsMiccomptewebmotpasseoublie.OB_NOMOBJET = "";
            // The piece number is fetched once, used for both lines and returned in SL_LIBELLE2.
            clsMiccomptewebmotpasseoublie.MC_NUMPIECE = pvpNumeroPiece(clsDonnee, AG_CODEAGENCE);
            // This is the display form dd/MM/yyyy for the caller and the SMS; the stored piece
            // date uses yyyy-MM-dd.
            clsMiccomptewebmotpasseoublie.MC_DATEPIECE = MC_DATEPIECE.ToString("dd/MM/yyyy");

            // An empty MC_LIBELLE falls back to the type's label, and the SMS type code is stored
            // as TO_CODETYPEOPERATION.
            object[] vlpPiece = { AG_CODEAGENCE, clsMiccomptewebmotpasseoublie.MC_NUMPIECE, MC_DATEPIECE.ToString("yyyy-MM-dd"), clsMiccomptewebmotpasseoublie.PV_CODEPOINTVENTE, TE_CODESMSTYPEOPERATION,
                string.IsNullOrEmpty(MC_LIBELLE) ? vlpType.Rows[0]["TE_LIBELLE"].ToString() : MC_LIBELLE, MC_REFERENCEPIECE, MC_NOMTIERS, PI_CODEPIECE, PI_NUMPIECE };
            pvpAjouterMouvement(clsDonnee, vlpPiece, 1, clsMiccomptewebmotpasseoublie.CO_CODECOMPTE, clsMiccomptewebmotpasseoublie.CL_IDCLIENT, "", OP_CODEOPERATEUR, TE_SENS, MC_MONTANT);
            // The counterpart line has no account or client. It is attributed to the counter
            // operator when one is given, otherwise to OP_CODEOPERATEUR. Its sense is the opposite
            // of TE_SENS: "C" gives "D", and any other value, e.g. "D", gives "C".
            pvpAjouterMouvement(clsDonnee, vlpPiece, 2, "", "", "", string.IsNullOrEmpty(OP_CODEOPERATEURGUICHET) ? OP_CODEOPERATEUR : OP_CODEOPERATEURGUICHET, TE_SENS == "C" ? "D" : "C", MC_MONTANT);

            clsMiccomptewebmotpasseoublie.ENVOISMS = vlpType.Rows[0]["TE_ENVOISMS"].ToString();
            clsMiccomptewebmotpasseoublie.SL_LIBELLE2 = clsMiccomptewebmotpasseoublie.MC_NUMPIECE;
            // The template is "SMS" plus the type code, e.g. "SMS15", and only the message body
            // (element 0) is kept. The amount is passed as received, not reformatted.
            clsMiccomptewebmotpasseoublie.SL_MESSAGECLIENT = pvpTexteModeleSms(clsDonnee, LG_CODELANGUE, "SMS" + TE_CODESMSTYPEOPERATION,
                MONTANTOPERATION, clsMiccomptewebmotpasseoublie.CO_CODECOMPTE, clsMiccomptewebmotpasseoublie.MC_DATEPIECE, clsMiccomptewebmotpasseoublie.MC_NUMPIECE)[0];
            pvpResultat(clsMiccomptewebmotpasseoublie, "WSB0010", "TRUE", pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "WSB0010", "01")[0].SL_MESSAGE);
            return new List<clsMiccomptewebmotpasseoublie> { clsMiccomptewebmotpasseoublie };
        }
        #endregion
    }
}
