/*
 * Mobile-application services: storing photos and signatures, looking up a saver's subscriptions,
 * listing credits, and listing operation types. Uploads decode base64 into PHOTOSIGNATURE, where
 * pvgDownloadPhotoSignature reads them back. The two single-subscription lookups share the column
 * list pvpSouscriptionMobile and the mapping helper pvpInfoSouscription. The lookup by pending
 * operation rewrites that shared text with string replacement, so the two must change together.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TontineMobile.BOJ;
using TontineMobile.WSTOOLS;

namespace TontineMobile.WSBLL
{
    /// <summary>
    /// Regles de gestion de l'application mobile : images, souscriptions et operations, acomptes, types d'operation
    /// </summary>
    public partial class clsTontinewebWSBLL
    {
        #region Photos et signatures enregistrees sous leur nom
        //------------------------------------------------------------------------------
        //Enregistre (ou remplace) l'image base64 sous son nom et son type (01 photo, 02 signature)
        //------------------------------------------------------------------------------
        private void pvpEnregistrerImage(clsDonnee clsDonnee, string IM_NOMIMAGE, string IM_TYPEIMAGE, string IM_IMAGE)
        {
            // INSERT OR REPLACE replaces an existing row when a uniqueness constraint of
            // PHOTOSIGNATURE matches. Invalid base64 throws in Convert.FromBase64String before the
            // statement runs.
            clsDonnee.pvgExecuterRequete("INSERT OR REPLACE INTO PHOTOSIGNATURE (IM_NOMIMAGE, IM_TYPEIMAGE, IM_IMAGE, IM_DATESAISIE) VALUES (@IM_NOMIMAGE, @IM_TYPEIMAGE, @IM_IMAGE, @IM_DATESAISIE)",
                new object[] { "@IM_NOMIMAGE", "@IM_TYPEIMAGE", "@IM_IMAGE", "@IM_DATESAISIE" },
                new object[] { IM_NOMIMAGE, IM_TYPEIMAGE, Convert.FromBase64String(IM_IMAGE), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") });
        }

        public List<clsMiccomptewebUserLogin> pvgUploadPhotoSignature(clsDonnee clsDonnee, string PHOTO, string SIGNATURE, string NOMPHOTO, string NOMSIGNATURE, string LG_CODELANGUE)
        {
            // An empty or null image is skipped, so one call can store just the photo, just the
            // signature, or both.
            if (!string.IsNullOrEmpty(PHOTO)) pvpEnregistrerImage(clsDonnee, NOMPHOTO, "01", PHOTO);
            // The photo is written first; if the signature is not valid base64, the photo stays
            // stored and the exception escapes.
            if (!string.IsNullOrEmpty(SIGNATURE)) pvpEnregistrerImage(clsDonnee, NOMSIGNATURE, "02", SIGNATURE);
            // When no exception occurs, WSB0010 is returned, even if both images were empty and
            // nothing was written.
            return new List<clsMiccomptewebUserLogin> { pvpMessage<clsMiccomptewebUserLogin>(clsDonnee, LG_CODELANGUE, "WSB0010", "TRUE") };
        }

        public List<clsMiccomptewebUserLogin> pvgUploadSignature(clsDonnee clsDonnee, string SIGNATURE, string NOMSIGNATURE, string LG_CODELANGUE)
        {
            // Passing "" as the photo makes the shared method store only the signature.
            return pvgUploadPhotoSignature(clsDonnee, "", SIGNATURE, "", NOMSIGNATURE, LG_CODELANGUE);
        }
        #endregion

        #region Souscriptions et operations
        //------------------------------------------------------------------------------
        //Souscriptions de l'epargnant de code EJ_CODEEPARGNANTJOURNALIER : TYPEOPERATION "01" codes SIG (virements DAV),
        //"02" clients des virements tontine, "03" numeros mobiles
        //------------------------------------------------------------------------------
        public List<clsNumeroMobileMappe> pvgListeCodeSigUtilise(clsDonnee clsDonnee, string LG_CODELANGUE, string AG_CODEAGENCE, string EJ_CODEEPARGNANTJOURNALIER, string TYPEOPERATION)
        {
            // The CASE maps "01" to DAV and "02" to TONTINE; any other value, null included, means
            // MOBILE. The saver code goes through pvpCodeEpargnant before binding.
            return pvpListe<clsNumeroMobileMappe>(clsDonnee, LG_CODELANGUE,
                "SELECT S.SO_CODESOUSCRIPTION, S.AG_CODEAGENCE, S.EJ_IDEPARGNANTJOURNALIER, S.SO_TYPESOUSCRIPTION, S.CO_CODECOMPTE, S.CT_CODECARTE, S.SO_TELEPHONE, S.ID_CLIENTSIG, S.CL_IDCLIENT, S.SO_STATUT " +
                "FROM SOUSCRIPTION S INNER JOIN EPARGNANTJOURNALIER E ON E.EJ_IDEPARGNANTJOURNALIER = S.EJ_IDEPARGNANTJOURNALIER WHERE S.AG_CODEAGENCE = @AG_CODEAGENCE " +
                "AND E.EJ_CODEEPARGNANTJOURNALIER = @EJ_CODEEPARGNANTJOURNALIER AND S.SO_TYPESOUSCRIPTION = CASE @TYPEOPERATION WHEN '01' THEN 'DAV' WHEN '02' THEN 'TONTINE' ELSE 'MOBILE' END " +
                "ORDER BY S.SO_CODESOUSCRIPTION",
                new object[] { "@AG_CODEAGENCE", "@EJ_CODEEPARGNANTJOURNALIER", "@TYPEOPERATION" }, new object[] { AG_CODEAGENCE, pvpCodeEpargnant(EJ_CODEEPARGNANTJOURNALIER), TYPEOPERATION });
        }

        /// <summary>
        /// Ends with a space so a WHERE clause can be appended. pvgInfoAgenceOperation rewrites its
        /// "SELECT " prefix and its FROM/AGENCE join text, so changing either breaks that method's
        /// query.
        /// </summary>
        private const string pvpSouscriptionMobile = "SELECT S.AG_CODEAGENCE, A.AG_RAISONSOCIAL, S.SO_CODESOUSCRIPTION, S.EJ_IDEPARGNANTJOURNALIER, E.EJ_NOMEPARGNANTJOURNALIER, E.EJ_PRENOMEPARGNANTJOURNALIER, " +
            "S.CO_CODECOMPTE, S.CT_CODECARTE, S.SO_TELEPHONE, S.SO_EMAIL, S.SO_STATUT FROM SOUSCRIPTION S LEFT JOIN AGENCE A ON A.AG_CODEAGENCE = S.AG_CODEAGENCE " +
            "LEFT JOIN EPARGNANTJOURNALIER E ON E.EJ_IDEPARGNANTJOURNALIER = S.EJ_IDEPARGNANTJOURNALIER ";

        //------------------------------------------------------------------------------
        //Souscription a la banque mobile du numero de telephone dans l'agence
        //------------------------------------------------------------------------------
        public clsInfoSouscriptionMobile pvgInfoSousCriptionMobile(clsDonnee clsDonnee, string AG_CODEAGENCE, string SO_TELEPHONE, string LG_CODELANGUE, string TYPEOPERATION)
        {
            // Only 'MOBILE' subscriptions with exactly this telephone in this agency match.
            DataTable vlpTable = clsDonnee.pvgExecuterRequeteDataSet(pvpSouscriptionMobile + "WHERE S.SO_TYPESOUSCRIPTION = 'MOBILE' AND S.AG_CODEAGENCE = @AG_CODEAGENCE AND S.SO_TELEPHONE = @SO_TELEPHONE",
                new object[] { "@AG_CODEAGENCE", "@SO_TELEPHONE" }, new object[] { AG_CODEAGENCE, SO_TELEPHONE }).Tables[0];
            // No match yields error WSB0026 in the requested language.
            return pvpInfoSouscription(clsDonnee, LG_CODELANGUE, vlpTable, "WSB0026");
        }

        //------------------------------------------------------------------------------
        //Agence et souscription de l'operation en attente DT_NUMEROTRANSACTION
        //------------------------------------------------------------------------------
        public clsInfoSouscriptionMobile pvgInfoAgenceOperation(clsDonnee clsDonnee, string DT_NUMEROTRANSACTION)
        {
            // The first Replace adds D.DT_NUMEROTRANSACTION as a column; the second starts the
            // FROM at the pending operation, joined to its subscription by code only. If either
            // target text is not found, Replace leaves the query unchanged and the alias D is
            // undefined.
            DataTable vlpTable = clsDonnee.pvgExecuterRequeteDataSet(
                pvpSouscriptionMobile.Replace("SELECT ", "SELECT D.DT_NUMEROTRANSACTION, ").Replace("FROM SOUSCRIPTION S LEFT JOIN AGENCE A ON A.AG_CODEAGENCE = S.AG_CODEAGENCE",
                    "FROM MOBILEDETAILOPERATIONTONTINE D INNER JOIN SOUSCRIPTION S ON S.SO_CODESOUSCRIPTION = D.SO_CODESOUSCRIPTION LEFT JOIN AGENCE A ON A.AG_CODEAGENCE = S.AG_CODEAGENCE") +
                "WHERE D.DT_NUMEROTRANSACTION = @DT_NUMEROTRANSACTION", new object[] { "@DT_NUMEROTRANSACTION" }, new object[] { DT_NUMEROTRANSACTION }).Tables[0];
            // No language code is available here, so messages use "".
            return pvpInfoSouscription(clsDonnee, "", vlpTable, "WSB0027");
        }

        /// <summary>
        /// Maps the first row of a lookup, or returns the error code given by the caller when the
        /// table is empty.
        /// </summary>
        private clsInfoSouscriptionMobile pvpInfoSouscription(clsDonnee clsDonnee, string LG_CODELANGUE, DataTable vppTable, string vppCodeIntrouvable)
        {
            if (vppTable.Rows.Count == 0) return pvpErreur<clsInfoSouscriptionMobile>(clsDonnee, LG_CODELANGUE, vppCodeIntrouvable);
            // Only the first row is mapped; further matches are ignored.
            clsInfoSouscriptionMobile clsInfoSouscriptionMobile = pvpLigneVersObjet<clsInfoSouscriptionMobile>(vppTable.Rows[0]);
            // The success text is the SL_MESSAGE of the first element that
            // pvgMobileSystemeException returns for WSB0010, so that list must not be empty.
            pvpResultat(clsInfoSouscriptionMobile, "WSB0010", "TRUE", pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "WSB0010", "01")[0].SL_MESSAGE);
            return clsInfoSouscriptionMobile;
        }
        #endregion

        #region Acomptes et types d'operation
        //------------------------------------------------------------------------------
        //Acomptes (versements au credit) du client CL_IDCLIENT ou du membre MB_IDTIERS
        //------------------------------------------------------------------------------
        public List<clsMiccomptewebUserAcompteList> pvgUserAcompteList(clsDonnee clsDonnee, string CL_IDCLIENT, string MB_IDTIERS, string TYPEOPERATION, string LG_CODELANGUE)
        {
            // Only credit lines (MC_SENS 'C') are listed. Each id matches only when it is
            // non-empty, so a client id, a member id or both can be given; with both empty, no row
            // matches. Rows are ordered by date, then by movement id.
            return pvpListe<clsMiccomptewebUserAcompteList>(clsDonnee, LG_CODELANGUE,
                "SELECT AG_CODEAGENCE, MC_NUMPIECE, MC_DATEPIECE, CO_CODECOMPTE, CL_IDCLIENT, MB_IDTIERS, CT_IDCARTE, MC_LIBELLE, MC_MONTANT FROM MOUVEMENTCOMPTABLE WHERE MC_SENS = 'C' " +
                "AND ((IFNULL(@CL_IDCLIENT, '') <> '' AND CL_IDCLIENT = @CL_IDCLIENT) OR (IFNULL(@MB_IDTIERS, '') <> '' AND MB_IDTIERS = @MB_IDTIERS)) ORDER BY MC_DATEPIECE, MC_IDMOUVEMENT",
                new object[] { "@CL_IDCLIENT", "@MB_IDTIERS" }, new object[] { CL_IDCLIENT, MB_IDTIERS });
        }

        //------------------------------------------------------------------------------
        //Types d'operation de l'objet dans l'agence (ceux de ses schemas comptables) : OE_PARAM = { AG_CODEAGENCE, OB_NOMOBJET }
        //------------------------------------------------------------------------------
        public DataSet pvgChargerDansDataSet1Billetage(clsDonnee clsDonnee, clsObjetEnvoi clsObjetEnvoi)
        {
            // DISTINCT is needed because several scheme types of the same agency and object can
            // share one operation type.
            return clsDonnee.pvgExecuterRequeteDataSet(
                "SELECT DISTINCT O.TO_CODETYPEOPERATION, O.TO_LIBELLE FROM TYPEOPERATION O INNER JOIN TYPESCHEMACOMPTABLE T ON T.TO_CODETYPEOPERATION = O.TO_CODETYPEOPERATION " +
                "WHERE T.AG_CODEAGENCE = @AG_CODEAGENCE AND T.OB_NOMOBJET = @OB_NOMOBJET ORDER BY O.TO_CODETYPEOPERATION",
                new object[] { "@AG_CODEAGENCE", "@OB_NOMOBJET" }, clsObjetEnvoi.OE_PARAM);
        }
        #endregion
    }
}
