/*
 * Pending tontine operations, mobile-banking subscription, posting a batch of accounting movements
 * under one piece, and reading stored images. A pending operation is written by
 * pvgCreationDetailFacture after the saver's card is checked. It is read back while DT_STATUT is
 * 'N', its token is requested through pvgValidationdeTOKEN, and pvgUpdateStatutOperation marks it
 * 'V' with a validation date. pvgAjouterComptabilisation draws one piece number and writes every
 * movement of three lists, then the cash breakdown (billetage), under that piece. Errors found in
 * data are returned as result objects built by pvpErreur rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TontineMobile.BOJ;
using TontineMobile.WSTOOLS;

namespace TontineMobile.WSBLL
{
    /// <summary>
    /// Regles de gestion des operations en attente (factures), de la banque mobile, des lots comptables et des images
    /// </summary>
    public partial class clsTontinewebWSBLL
    {
        #region Operations en attente de validation
        //------------------------------------------------------------------------------
        //Nouvelle operation en attente (versement de MC_MONTANT sur la carte de l'epargnant), validee plus tard par son jeton
        //------------------------------------------------------------------------------
        public clsMiccomptewebResultat pvgCreationDetailFacture(clsDonnee clsDonnee, string AG_CODEAGENCE, string DT_NUMEROTRANSACTION, string MC_NUMTICKETOUCARNET, string RE_CODEREGLE, string MC_NUMCOMPTETIERS,
            string MC_RESTEAVERSERCALCULE, string MC_MONTANT, string MC_RESTEAVERSERREEL, string MC_MONTANTMIN, string TP_CODETYPETIERS, string EJ_CODEEPARGNANTJOURNALIER, string NO_CODENATUREVIREMENT,
            string MC_DATEEXPIRATIONPIECE, string PI_CODEPIECE, string MI_CODEMISE, string CT_CODECARTE, string MC_NOMTIERS1, string MC_NUMPIECETIERS1, string SO_CODESOUSCRIPTION, string TK_TOKEN,
            string OP_CODEOPERATEUR, string TYPEOPERATION)
        {
            // Receives the message code from pvpCarteEpargnant when the card check fails.
            string SL_CODEMESSAGE;
            // The card row drives the rest: the saver code written to the table and the ids
            // returned to the caller are taken from it, not from the parameters.
            DataRow vlpCarte = pvpCarteEpargnant(clsDonnee, AG_CODEAGENCE, CT_CODECARTE, EJ_CODEEPARGNANTJOURNALIER, out SL_CODEMESSAGE);
            // When the card is rejected, nothing is inserted and the caller gets the error for the
            // code pvpCarteEpargnant gave.
            if (vlpCarte == null) return pvpErreur<clsMiccomptewebResultat>(clsDonnee, "", SL_CODEMESSAGE);
            // MC_MONTANT is parsed with double.Parse under the current culture and stored as
            // DT_PU; a non-numeric or empty amount throws before the insert. DT_DATESAISIE is
            // local time as text "yyyy-MM-dd HH:mm:ss". DT_STATUT is not in the column list.
            clsDonnee.pvgExecuterRequete(
                "INSERT INTO MOBILEDETAILOPERATIONTONTINE (DT_NUMEROTRANSACTION, AG_CODEAGENCE, SO_CODESOUSCRIPTION, EJ_CODEEPARGNANTJOURNALIER, CT_CODECARTE, MI_CODEMISE, DT_PU, DT_NOMTIERS, DT_NUMPIECETIERS, " +
                "PI_CODEPIECE, OP_CODEOPERATEUR, DT_DATESAISIE) VALUES (@DT_NUMEROTRANSACTION, @AG_CODEAGENCE, @SO_CODESOUSCRIPTION, @EJ_CODEEPARGNANTJOURNALIER, @CT_CODECARTE, @MI_CODEMISE, @DT_PU, @DT_NOMTIERS, " +
                "@DT_NUMPIECETIERS, @PI_CODEPIECE, @OP_CODEOPERATEUR, @DT_DATESAISIE)",
                new object[] { "@DT_NUMEROTRANSACTION", "@AG_CODEAGENCE", "@SO_CODESOUSCRIPTION", "@EJ_CODEEPARGNANTJOURNALIER", "@CT_CODECARTE", "@MI_CODEMISE", "@DT_PU", "@DT_NOMTIERS", "@DT_NUMPIECETIERS",
                    "@PI_CODEPIECE", "@OP_CODEOPERATEUR", "@DT_DATESAISIE" },
                new object[] { DT_NUMEROTRANSACTION, AG_CODEAGENCE, SO_CODESOUSCRIPTION, vlpCarte["EJ_CODEEPARGNANTJOURNALIER"], CT_CODECARTE, MI_CODEMISE, double.Parse(MC_MONTANT), MC_NOMTIERS1, MC_NUMPIECETIERS1,
                    PI_CODEPIECE, OP_CODEOPERATEUR, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") });
            // Success message WSB0010 with "TRUE", in no particular language.
            clsMiccomptewebResultat clsMiccomptewebResultat = pvpMessage<clsMiccomptewebResultat>(clsDonnee, "", "WSB0010", "TRUE");
            // The transaction number is echoed back so the caller can later load, validate or
            // confirm this same row.
            clsMiccomptewebResultat.SL_NUMEROTRANSACTION = DT_NUMEROTRANSACTION;
            // These three values are read from the card row; a database NULL there becomes ""
            // through ToString.
            clsMiccomptewebResultat.CL_IDCLIENT = vlpCarte["EJ_IDEPARGNANTJOURNALIER"].ToString();
            clsMiccomptewebResultat.CO_CODECOMPTE = vlpCarte["CO_CODECOMPTE"].ToString();
            clsMiccomptewebResultat.PV_CODEPOINTVENTE = vlpCarte["PV_CODEPOINTVENTE"].ToString();
            // OB_NOMOBJET is set to "" on the returned result.
            clsMiccomptewebResultat.OB_NOMOBJET = "";
            return clsMiccomptewebResultat;
        }

        //------------------------------------------------------------------------------
        //Operation en attente (non validee) : OE_PARAM = { AG_CODEAGENCE, DT_NUMEROTRANSACTION }
        //------------------------------------------------------------------------------
        public DataSet pvgChargerDansDataSetMOBILEDETAILOPERATIONTONTINE(clsDonnee clsDonnee, clsObjetEnvoi clsObjetEnvoi)
        {
            // Only rows still at DT_STATUT 'N' are returned, so after pvgUpdateStatutOperation
            // sets 'V', the same transaction yields an empty table.
            return clsDonnee.pvgExecuterRequeteDataSet("SELECT * FROM MOBILEDETAILOPERATIONTONTINE WHERE AG_CODEAGENCE = @AG_CODEAGENCE AND DT_NUMEROTRANSACTION = @DT_NUMEROTRANSACTION AND DT_STATUT = 'N'",
                new object[] { "@AG_CODEAGENCE", "@DT_NUMEROTRANSACTION" }, clsObjetEnvoi.OE_PARAM);
        }

        //------------------------------------------------------------------------------
        //Souscription (telephone et indicatif de son pays) : OE_PARAM = { AG_CODEAGENCE, SO_CODESOUSCRIPTION }
        //------------------------------------------------------------------------------
        public DataSet pvgChargerDansDataSetMOBILEDETAILSOUSCRIPTIONOPERATIONTONTINE(clsDonnee clsDonnee, clsObjetEnvoi clsObjetEnvoi)
        {
            // The LEFT JOIN with IFNULL keeps a subscription whose country is missing or unknown,
            // returning PY_CODEPOSTALE as '' instead of dropping the row.
            return clsDonnee.pvgExecuterRequeteDataSet("SELECT S.SO_TELEPHONE, IFNULL(P.PY_CODEPOSTALE, '') AS PY_CODEPOSTALE FROM SOUSCRIPTION S LEFT JOIN PAYS P ON P.PY_CODEPAYS = S.PY_CODEPAYS " +
                "WHERE S.AG_CODEAGENCE = @AG_CODEAGENCE AND S.SO_CODESOUSCRIPTION = @SO_CODESOUSCRIPTION", new object[] { "@AG_CODEAGENCE", "@SO_CODESOUSCRIPTION" }, clsObjetEnvoi.OE_PARAM);
        }

        //------------------------------------------------------------------------------
        //Jeton (type 01) de l'epargnant de l'operation en attente DT_NUMEROTRANSACTION
        //------------------------------------------------------------------------------
        public List<clsMiccomptewebResultat> pvgValidationdeTOKEN(clsDonnee clsDonnee, string LG_CODELANGUE, string DT_NUMEROTRANSACTION, string TK_TOKEN, string TYPEOPERATION)
        {
            // The transaction is found by its number alone, with no agency or status filter.
            // Because of the inner join, a transaction whose saver row is missing looks the same
            // as an unknown transaction.
            DataTable vlpOperation = clsDonnee.pvgExecuterRequeteDataSet(
                "SELECT D.AG_CODEAGENCE, E.EJ_IDEPARGNANTJOURNALIER FROM MOBILEDETAILOPERATIONTONTINE D INNER JOIN EPARGNANTJOURNALIER E ON E.AG_CODEAGENCE = D.AG_CODEAGENCE " +
                "AND E.EJ_CODEEPARGNANTJOURNALIER = D.EJ_CODEEPARGNANTJOURNALIER WHERE D.DT_NUMEROTRANSACTION = @DT_NUMEROTRANSACTION", new object[] { "@DT_NUMEROTRANSACTION" }, new object[] { DT_NUMEROTRANSACTION }).Tables[0];
            // An unknown transaction yields a one-element list holding the WSB0027 error in the
            // requested language.
            if (vlpOperation.Rows.Count == 0)
                return new List<clsMiccomptewebResultat> { pvpErreur<clsMiccomptewebResultat>(clsDonnee, LG_CODELANGUE, "WSB0027") };
            // The token request uses the agency and saver id of the first matching row, with the
            // fixed last argument "2".
            clsHttoken clsHttoken = pvgDemandeToken(clsDonnee, vlpOperation.Rows[0]["AG_CODEAGENCE"].ToString(), TK_TOKEN, TYPEOPERATION, vlpOperation.Rows[0]["EJ_IDEPARGNANTJOURNALIER"].ToString(), "2");
            // Whatever the token outcome, the list has one element, carrying the token's message
            // code and result.
            return new List<clsMiccomptewebResultat> { pvpMessage<clsMiccomptewebResultat>(clsDonnee, LG_CODELANGUE, clsHttoken.SL_CODEMESSAGE, clsHttoken.SL_RESULTAT) };
        }

        //------------------------------------------------------------------------------
        //Validation de l'operation en attente : OE_PARAM2 = { AG_CODEAGENCE, DT_NUMEROTRANSACTION }
        //------------------------------------------------------------------------------
        public int pvgUpdateStatutOperation(clsDonnee clsDonnee, clsMobiledetailoperationtontine MOBILEDETAILOPERATIONTONTINE, string[] OE_PARAM2)
        {
            // Only DT_DATEVALIDATION is read from the passed object. The WHERE clause does not
            // test DT_STATUT, so validating an already validated row rewrites its date. The method
            // returns whatever pvgExecuterRequete returns for the update.
            return clsDonnee.pvgExecuterRequete("UPDATE MOBILEDETAILOPERATIONTONTINE SET DT_STATUT = 'V', DT_DATEVALIDATION = @DT_DATEVALIDATION WHERE AG_CODEAGENCE = @AG_CODEAGENCE AND DT_NUMEROTRANSACTION = @DT_NUMEROTRANSACTION",
                new object[] { "@DT_DATEVALIDATION", "@AG_CODEAGENCE", "@DT_NUMEROTRANSACTION" }, new object[] { pvpDateIso(MOBILEDETAILOPERATIONTONTINE.DT_DATEVALIDATION), OE_PARAM2[0], OE_PARAM2[1] });
        }
        #endregion

        #region Banque mobile
        //------------------------------------------------------------------------------
        //Souscription de l'epargnant a la banque mobile pour son numero de telephone
        //------------------------------------------------------------------------------
        public List<clsResultat> pvgSouscriptionMobileBanking(clsDonnee clsDonnee, string LG_CODELANGUE, string AG_CODEAGENCE, string CO_CODECOMPTE, string SO_CODESOUSCRIPTION, string PY_CODEPAYS, string SO_TELEPHONE,
            string DATEJOURNEE, string SO_EMAIL, string SO_LIEURESIDENCE, string EJ_IDEPARGNANTJOURNALIER, string TYPEOPERATION)
        {
            // Delegates to pvpSouscrire with type "MOBILE", the same value
            // pvgInfoSousCriptionMobile filters SO_TYPESOUSCRIPTION on. The mobile-specific
            // columns are passed as matching name and value arrays.
            return pvpSouscrire(clsDonnee, LG_CODELANGUE, AG_CODEAGENCE, EJ_IDEPARGNANTJOURNALIER, SO_CODESOUSCRIPTION, DATEJOURNEE, "MOBILE",
                new object[] { "@PY_CODEPAYS", "@SO_TELEPHONE", "@SO_EMAIL", "@SO_LIEURESIDENCE" }, new object[] { PY_CODEPAYS, SO_TELEPHONE, SO_EMAIL, SO_LIEURESIDENCE });
        }
        #endregion

        #region Lot comptable et images
        //------------------------------------------------------------------------------
        //Passe les mouvements des trois listes sous une piece de l'agence (montant negatif : debit, positif : credit) et
        //leurs billetages; rend le numero de la piece ("" sans mouvement)
        //------------------------------------------------------------------------------
        public string pvgAjouterComptabilisation(clsDonnee clsDonnee, List<clsEtatmouvementacomptabiliser> Listclsetatmouvementacomptabiliser1, List<clsEtatmouvementacomptabiliser> Listclsetatmouvementacomptabiliser2,
            List<clsEtatmouvementacomptabiliser> Listclsetatmouvementacomptabiliser3, List<clsBilletage> Listclsbilletage, clsObjetEnvoi clsObjetEnvoi)
        {
            // Movements are concatenated in list order 1, 2, 3; that order fixes their sequence
            // numbers inside the piece. A null list throws here.
            List<clsEtatmouvementacomptabiliser> vlpMouvements = new List<clsEtatmouvementacomptabiliser>(Listclsetatmouvementacomptabiliser1);
            vlpMouvements.AddRange(Listclsetatmouvementacomptabiliser2);
            vlpMouvements.AddRange(Listclsetatmouvementacomptabiliser3);
            // With no movement, no piece number is drawn, nothing is written (not even
            // billetages), and "" is returned.
            if (vlpMouvements.Count == 0) return "";
            // The agency comes from the first movement, and every movement is posted under it with
            // a single number from pvpNumeroPiece.
            string AG_CODEAGENCE = vlpMouvements[0].AG_CODEAGENCE, MC_NUMPIECE = pvpNumeroPiece(clsDonnee, AG_CODEAGENCE);
            for (int i = 0; i < vlpMouvements.Count; i++)
            {
                clsEtatmouvementacomptabiliser vlpMouvement = vlpMouvements[i];
                // The piece header values are rebuilt per movement, with its date as "yyyy-MM-dd".
                object[] vlpPiece = { AG_CODEAGENCE, MC_NUMPIECE, vlpMouvement.EM_DATEPIECE.ToString("yyyy-MM-dd"), vlpMouvement.PV_CODEPOINTVENTE, vlpMouvement.TS_CODETYPESCHEMACOMPTABLE,
                    vlpMouvement.EM_LIBELLEOPERATION, vlpMouvement.EM_REFERENCEPIECE, vlpMouvement.EM_NOMTIERS, vlpMouvement.PI_CODEPIECE, vlpMouvement.EM_NUMPIECETIERS };
                // Sequence numbers are 1-based, and the sign chooses the side: -5000 gives "D" for
                // 5000, 5000 gives "C" for 5000, and 0 gives "C" for 0.
                pvpAjouterMouvement(clsDonnee, vlpPiece, i + 1, vlpMouvement.CO_CODECOMPTE, "", "", vlpMouvement.OP_CODEOPERATEUR, vlpMouvement.EM_MONTANT < 0 ? "D" : "C", Math.Abs(vlpMouvement.EM_MONTANT));
                // Must run after pvpAjouterMouvement: it finds the row just written by agency,
                // piece and sequence i + 1 to add the third-party id and account code.
                clsDonnee.pvgExecuterRequete("UPDATE MOUVEMENTCOMPTABLE SET MB_IDTIERS = @MB_IDTIERS, PL_CODENUMCOMPTE = @PL_CODENUMCOMPTE WHERE AG_CODEAGENCE = @AG_CODEAGENCE AND MC_NUMPIECE = @MC_NUMPIECE AND MC_NUMSEQUENCE = @MC_NUMSEQUENCE",
                    new object[] { "@MB_IDTIERS", "@PL_CODENUMCOMPTE", "@AG_CODEAGENCE", "@MC_NUMPIECE", "@MC_NUMSEQUENCE" }, new object[] { vlpMouvement.MB_IDTIERS, vlpMouvement.PL_CODENUMCOMPTE, AG_CODEAGENCE, MC_NUMPIECE, i + 1 });
            }
            // Billetage rows share the piece number but carry their own MC_NUMSEQUENCE and
            // MC_DATEPIECE. The caller must set the sequence to the movement's 1-based position in
            // the concatenated lists.
            foreach (clsBilletage clsBilletage in Listclsbilletage)
                clsDonnee.pvgExecuterRequete(
                    "INSERT INTO BILLETAGE (AG_CODEAGENCE, MC_NUMPIECE, MC_NUMSEQUENCE, MC_DATEPIECE, CB_CODECOUPURE, PL_CODENUMCOMPTE, BI_QUANTITEENTREE, BI_QUANTITESORTIE, TYPEOPERATION) " +
                    "VALUES (@AG_CODEAGENCE, @MC_NUMPIECE, @MC_NUMSEQUENCE, @MC_DATEPIECE, @CB_CODECOUPURE, @PL_CODENUMCOMPTE, @BI_QUANTITEENTREE, @BI_QUANTITESORTIE, @TYPEOPERATION)",
                    new object[] { "@AG_CODEAGENCE", "@MC_NUMPIECE", "@MC_NUMSEQUENCE", "@MC_DATEPIECE", "@CB_CODECOUPURE", "@PL_CODENUMCOMPTE", "@BI_QUANTITEENTREE", "@BI_QUANTITESORTIE", "@TYPEOPERATION" },
                    new object[] { AG_CODEAGENCE, MC_NUMPIECE, clsBilletage.MC_NUMSEQUENCE, clsBilletage.MC_DATEPIECE.ToString("yyyy-MM-dd"), clsBilletage.CB_CODECOUPURE, clsBilletage.PL_CODENUMCOMPTE,
                        clsBilletage.BI_QUANTITEENTREE, clsBilletage.BI_QUANTITESORTIE, clsBilletage.TYPEOPERATION });
            // The piece number returned is the one every movement and billetage was written under.
            return MC_NUMPIECE;
        }

        //------------------------------------------------------------------------------
        //Image enregistree sous ce nom : TYPEOPERATION "01" photo, "02" signature (base64 dans IM_IMAGE)
        //------------------------------------------------------------------------------
        public List<clsMiccomptewebUserLogin> pvgDownloadPhotoSignature(clsDonnee clsDonnee, string NOMIMAGE, string TYPEOPERATION, string LG_CODELANGUE)
        {
            // An image is found by its name and its type ("01" or "02"), so one name can hold both
            // a photo and a signature.
            object IM_IMAGE = clsDonnee.pvgExecuterRequeteScalaire("SELECT IM_IMAGE FROM PHOTOSIGNATURE WHERE IM_NOMIMAGE = @IM_NOMIMAGE AND IM_TYPEIMAGE = @IM_TYPEIMAGE",
                new object[] { "@IM_NOMIMAGE", "@IM_TYPEIMAGE" }, new object[] { NOMIMAGE, TYPEOPERATION });
            // A null scalar means no image of that name and type, reported as WSB0028.
            if (IM_IMAGE == null)
                return new List<clsMiccomptewebUserLogin> { pvpErreur<clsMiccomptewebUserLogin>(clsDonnee, LG_CODELANGUE, "WSB0028") };
            clsMiccomptewebUserLogin clsMiccomptewebUserLogin = pvpMessage<clsMiccomptewebUserLogin>(clsDonnee, LG_CODELANGUE, "WSB0010", "TRUE");
            // pvpEnregistrerImage stores decoded bytes, so they are encoded back to base64 for the
            // response.
            clsMiccomptewebUserLogin.IM_IMAGE = Convert.ToBase64String((byte[])IM_IMAGE);
            return new List<clsMiccomptewebUserLogin> { clsMiccomptewebUserLogin };
        }
        #endregion
    }
}
