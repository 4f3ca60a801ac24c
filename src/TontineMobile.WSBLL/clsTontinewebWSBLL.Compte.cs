/*
 * Holds account and device rules over clsDonnee, with SQLite-style SQL (LIMIT, IFNULL, INSERT OR
 * REPLACE). Password recovery takes two calls in order: pvgSelectDataSetUserForgotPassword stores
 * a reset request with a 6-digit code and returns that code with its date and time, and
 * pvgUserNewPassword must later send back the same three values to set the password and use up the
 * request. Login and password changes for operators and clients share pvpModifierLoginMotPasse,
 * which differs only by the owner column it checks. Operator phones are saved and then read back
 * through pvgTelephoneoperateur, and tokens are issued and later consumed once through
 * pvgDemandeToken. Success results carry code WSB0010 with status "TRUE", and failures carry
 * objects built by pvpErreur for codes WSB0011 to WSB0017.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Security.Cryptography;
using TontineMobile.BOJ;
using TontineMobile.WSTOOLS;

namespace TontineMobile.WSBLL
{
    /// <summary>
    /// Regles de gestion des comptes et des terminaux : mots de passe, telephones des operateurs, jetons
    /// </summary>
    public partial class clsTontinewebWSBLL
    {
        #region Outils
        //------------------------------------------------------------------------------
        //Code de validation de vppLongueur chiffres
        //------------------------------------------------------------------------------
        private static string pvpCodeAleatoire(int vppLongueur)
        {
            // One random byte per digit. RNGCryptoServiceProvider is used instead of
            // System.Random, so the code cannot be predicted from earlier codes.
            byte[] vlpOctets = new byte[vppLongueur];
            using (RNGCryptoServiceProvider vlpGenerateur = new RNGCryptoServiceProvider())
                vlpGenerateur.GetBytes(vlpOctets);
            char[] vlpCode = new char[vppLongueur];
            // Each byte is reduced modulo 10 and shifted onto '0'. For example, byte 237 gives 7,
            // so the character is '7'. Leading zeros are kept because the result is a string.
            for (int i = 0; i < vppLongueur; i++) vlpCode[i] = (char)('0' + vlpOctets[i] % 10);
            return new string(vlpCode);
        }

        //------------------------------------------------------------------------------
        //Texte et objet du modele de SMS, libelles remplaces ("" sans modele)
        //------------------------------------------------------------------------------
        private string[] pvpTexteModeleSms(clsDonnee clsDonnee, string LG_CODELANGUE, string SM_CODEMODELE, params object[] vppLibelles)
        {
            DataTable vlpModele = pvpModeleSms(clsDonnee, LG_CODELANGUE, SM_CODEMODELE);
            // With no template row, both the text and the subject are "". Callers can then go on
            // without sending a message.
            if (vlpModele.Rows.Count == 0) return new string[] { "", "" };
            // SM_LIBELLE is a string.Format pattern whose {0}, {1}… slots take vppLibelles in
            // order. A slot index past the number of labels given makes string.Format throw
            // FormatException.
            return new string[] { string.Format(vlpModele.Rows[0]["SM_LIBELLE"].ToString(), vppLibelles), vlpModele.Rows[0]["SM_OBJET"].ToString() };
        }
        #endregion

        #region Mot de passe oublie et nouveau mot de passe
        //------------------------------------------------------------------------------
        //Compte du telephone ou de l'e-mail (TYPEOPERATION "03" : du client CL_CODECLIENT) : demande de reinitialisation
        //et message portant le code de validation
        //------------------------------------------------------------------------------
        public List<clsMiccomptewebmotpasseoublie> pvgSelectDataSetUserForgotPassword(clsDonnee clsDonnee, string LG_CODELANGUE, string CL_CONTACT, string CL_CODECLIENT, string TYPEOPERATION)
        {
            // The contact may be either the phone or the e-mail. When TYPEOPERATION is not "03",
            // the client condition is always true. With "03", accounts with no matching MICCLIENT
            // row drop out, because the LEFT JOIN leaves CL_CODECLIENT null. ORDER BY with LIMIT 1
            // keeps the lowest account id when several accounts share the contact.
            DataTable vlpTable = clsDonnee.pvgExecuterRequeteDataSet(
                "SELECT W.CW_IDCOMPTEWEB, W.SL_LOGIN, W.AG_CODEAGENCE, W.OP_CODEOPERATEUR, W.CL_IDCLIENT, A.AG_EMAIL, A.AG_EMAILMOTDEPASSE FROM MICCOMPTEWEB W " +
                "LEFT JOIN AGENCE A ON A.AG_CODEAGENCE = W.AG_CODEAGENCE LEFT JOIN MICCLIENT C ON C.CL_IDCLIENT = W.CL_IDCLIENT " +
                "WHERE (W.CL_TELEPHONE = @CL_CONTACT OR W.CL_EMAIL = @CL_CONTACT) AND (@TYPEOPERATION <> '03' OR C.CL_CODECLIENT = @CL_CODECLIENT) ORDER BY W.CW_IDCOMPTEWEB LIMIT 1",
                new object[] { "@CL_CONTACT", "@TYPEOPERATION", "@CL_CODECLIENT" }, new object[] { CL_CONTACT, TYPEOPERATION, CL_CODECLIENT }).Tables[0];
            if (vlpTable.Rows.Count == 0)
                return new List<clsMiccomptewebmotpasseoublie> { pvpErreur<clsMiccomptewebmotpasseoublie>(clsDonnee, LG_CODELANGUE, "WSB0011") };

            clsMiccomptewebmotpasseoublie clsMiccomptewebmotpasseoublie = pvpLigneVersObjet<clsMiccomptewebmotpasseoublie>(vlpTable.Rows[0]);
            // This code, together with the date and time stored next to it, is what
            // pvgUserNewPassword later has to receive to find this request.
            string RP_CODEVALIDATION = pvpCodeAleatoire(6);
            DateTime vlpMaintenant = DateTime.Now;
            // The date is stored as yyyy-MM-dd and the time as HH:mm, to the minute.
            // pvgUserNewPassword compares against these exact strings.
            clsDonnee.pvgExecuterRequete("INSERT INTO REINITIALISATIONMOTPASSE (CW_IDCOMPTEWEB, RP_CODEVALIDATION, RP_DATE, RP_HEURE) VALUES (@CW_IDCOMPTEWEB, @RP_CODEVALIDATION, @RP_DATE, @RP_HEURE)",
                new object[] { "@CW_IDCOMPTEWEB", "@RP_CODEVALIDATION", "@RP_DATE", "@RP_HEURE" },
                new object[] { vlpTable.Rows[0]["CW_IDCOMPTEWEB"], RP_CODEVALIDATION, vlpMaintenant.ToString("yyyy-MM-dd"), vlpMaintenant.ToString("HH:mm") });

            clsMiccomptewebmotpasseoublie.PV_CODEPOINTVENTE = "";
            clsMiccomptewebmotpasseoublie.CO_CODECOMPTE = "";
            clsMiccomptewebmotpasseoublie.OB_NOMOBJET = "";
            // InvariantCulture keeps '/' as the separator whatever the server culture is.
            // pvgUserNewPassword parses this exact dd/MM/yyyy form back with InvariantCulture.
            clsMiccomptewebmotpasseoublie.RP_DATE = vlpMaintenant.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
            clsMiccomptewebmotpasseoublie.RP_HEURE = vlpMaintenant.ToString("HH:mm");
            clsMiccomptewebmotpasseoublie.SL_LIBELLE1 = vlpTable.Rows[0]["SL_LOGIN"].ToString();
            clsMiccomptewebmotpasseoublie.SL_LIBELLE2 = RP_CODEVALIDATION;
            // The template slots get the login as {0} and the validation code as {1}.
            string[] vlpTexte = pvpTexteModeleSms(clsDonnee, LG_CODELANGUE, "MOTPASSEOUBLIE", clsMiccomptewebmotpasseoublie.SL_LIBELLE1, RP_CODEVALIDATION);
            clsMiccomptewebmotpasseoublie.SL_MESSAGECLIENT = vlpTexte[0];
            clsMiccomptewebmotpasseoublie.SL_MESSAGEOBJET = vlpTexte[1];
            // The message text comes from the first item pvgMobileSystemeException returns for
            // WSB0010. It is passed with the code and status "TRUE" to pvpResultat.
            pvpResultat(clsMiccomptewebmotpasseoublie, "WSB0010", "TRUE", pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "WSB0010", "01")[0].SL_MESSAGE);
            return new List<clsMiccomptewebmotpasseoublie> { clsMiccomptewebmotpasseoublie };
        }

        //------------------------------------------------------------------------------
        //TYPEOPERATION "01" : nouveau mot de passe du compte dont la demande porte ce code, cette date et cette heure
        //"02" : generation de licence, qui n'est pas assuree ici (refus)
        //------------------------------------------------------------------------------
        public List<clsMiccomptewebUserNewPassword> pvgUserNewPassword(clsDonnee clsDonnee, string LG_CODELANGUE, string SL_MOTPASSE, string RP_CODEVALIDATION, string RP_DATE, string RP_HEURE, string TYPEOPERATION)
        {
            // Type "02" is refused with WSB0013 before anything is read or written.
            if (TYPEOPERATION == "02")
                return new List<clsMiccomptewebUserNewPassword> { pvpErreur<clsMiccomptewebUserNewPassword>(clsDonnee, LG_CODELANGUE, "WSB0013") };

            // A request matches only on code, date and time together, and only while its status is
            // still 'N'. RP_DATE must be dd/MM/yyyy, or ParseExact throws FormatException. It is
            // then rewritten to the stored yyyy-MM-dd form. If several requests match, only the
            // first row is used.
            DataTable vlpTable = clsDonnee.pvgExecuterRequeteDataSet(
                "SELECT R.RP_IDREINITIALISATION, W.CW_IDCOMPTEWEB, W.SL_LOGIN FROM REINITIALISATIONMOTPASSE R INNER JOIN MICCOMPTEWEB W ON W.CW_IDCOMPTEWEB = R.CW_IDCOMPTEWEB " +
                "WHERE R.RP_CODEVALIDATION = @RP_CODEVALIDATION AND R.RP_DATE = @RP_DATE AND R.RP_HEURE = @RP_HEURE AND R.RP_STATUT = 'N'",
                new object[] { "@RP_CODEVALIDATION", "@RP_DATE", "@RP_HEURE" }, new object[] { RP_CODEVALIDATION, DateTime.ParseExact(RP_DATE, "dd/MM/yyyy", CultureInfo.InvariantCulture).ToString("yyyy-MM-dd"), RP_HEURE }).Tables[0];
            if (vlpTable.Rows.Count == 0)
                return new List<clsMiccomptewebUserNewPassword> { pvpErreur<clsMiccomptewebUserNewPassword>(clsDonnee, LG_CODELANGUE, "WSB0012") };

            // Clearing SL_CLESESSION and setting CW_CONNECTE to 'N' ends any open session, so the
            // new password has to be used to log in again.
            clsDonnee.pvgExecuterRequete("UPDATE MICCOMPTEWEB SET SL_MOTPASSE = @SL_MOTPASSE, SL_CLESESSION = NULL, CW_CONNECTE = 'N' WHERE CW_IDCOMPTEWEB = @CW_IDCOMPTEWEB",
                new object[] { "@SL_MOTPASSE", "@CW_IDCOMPTEWEB" }, new object[] { SL_MOTPASSE, vlpTable.Rows[0]["CW_IDCOMPTEWEB"] });
            // Status 'U' makes the request fail the RP_STATUT = 'N' filter above, so the same
            // code, date and time cannot set a password twice.
            clsDonnee.pvgExecuterRequete("UPDATE REINITIALISATIONMOTPASSE SET RP_STATUT = 'U' WHERE RP_IDREINITIALISATION = @RP_IDREINITIALISATION",
                new object[] { "@RP_IDREINITIALISATION" }, new object[] { vlpTable.Rows[0]["RP_IDREINITIALISATION"] });
            clsMiccomptewebUserNewPassword clsMiccomptewebUserNewPassword = pvpMessage<clsMiccomptewebUserNewPassword>(clsDonnee, LG_CODELANGUE, "WSB0010", "TRUE");
            // The login is returned so the caller can show which account was changed.
            clsMiccomptewebUserNewPassword.SL_LOGIN = vlpTable.Rows[0]["SL_LOGIN"].ToString();
            return new List<clsMiccomptewebUserNewPassword> { clsMiccomptewebUserNewPassword };
        }
        #endregion

        #region Modification du login et du mot de passe
        //------------------------------------------------------------------------------
        //Compte d'un operateur (compte web)
        //------------------------------------------------------------------------------
        public List<clsMiccomptewebUserNewPassword> pvgUserUpdatePassword(clsDonnee clsDonnee, string LG_CODELANGUE, string SL_MOTPASSEOLD, string SL_LOGINOLD, string SL_MOTPASSENEW, string SL_LOGINNEW)
        {
            // Operator accounts are those whose OP_CODEOPERATEUR is filled.
            return pvpModifierLoginMotPasse(clsDonnee, LG_CODELANGUE, SL_MOTPASSEOLD, SL_LOGINOLD, SL_MOTPASSENEW, SL_LOGINNEW, "OP_CODEOPERATEUR");
        }

        //------------------------------------------------------------------------------
        //Compte d'un client (espace souscription)
        //------------------------------------------------------------------------------
        public List<clsMiccomptewebUserNewPassword> pvgUserUpdatePasswordClient(clsDonnee clsDonnee, string LG_CODELANGUE, string SL_MOTPASSEOLD, string SL_LOGINOLD, string SL_MOTPASSENEW, string SL_LOGINNEW)
        {
            // Client accounts are those whose CL_IDCLIENT is filled.
            return pvpModifierLoginMotPasse(clsDonnee, LG_CODELANGUE, SL_MOTPASSEOLD, SL_LOGINOLD, SL_MOTPASSENEW, SL_LOGINNEW, "CL_IDCLIENT");
        }

        //------------------------------------------------------------------------------
        //Nouveaux login et mot de passe du compte dont l'ancien login et l'ancien mot de passe correspondent
        //vppColonneTitulaire : colonne renseignee pour ce type de compte (OP_CODEOPERATEUR ou CL_IDCLIENT)
        //------------------------------------------------------------------------------
        private List<clsMiccomptewebUserNewPassword> pvpModifierLoginMotPasse(clsDonnee clsDonnee, string LG_CODELANGUE, string SL_MOTPASSEOLD, string SL_LOGINOLD, string SL_MOTPASSENEW, string SL_LOGINNEW, string vppColonneTitulaire)
        {
            // Both arrays serve the lookup and the final UPDATE, so names and values must stay in
            // the same order.
            object[] vlpNomParametre = { "@SL_LOGINOLD", "@SL_MOTPASSEOLD", "@SL_LOGINNEW", "@SL_MOTPASSENEW" };
            object[] vlpValeurParametre = { SL_LOGINOLD, SL_MOTPASSEOLD, SL_LOGINNEW, SL_MOTPASSENEW };
            // The column name is pasted into the SQL. Only the two callers above supply it, each
            // with a constant name. IFNULL(..., '') <> '' rejects both NULL and empty owners.
            string vlpCompte = "FROM MICCOMPTEWEB WHERE SL_LOGIN = @SL_LOGINOLD AND SL_MOTPASSE = @SL_MOTPASSEOLD AND IFNULL(" + vppColonneTitulaire + ", '') <> ''";
            object CW_TYPEOPERATEUR = clsDonnee.pvgExecuterRequeteScalaire("SELECT CW_TYPEOPERATEUR " + vlpCompte, vlpNomParametre, vlpValeurParametre);
            // A null result means no account of this kind has that old login and password
            // (WSB0014).
            if (CW_TYPEOPERATEUR == null)
                return new List<clsMiccomptewebUserNewPassword> { pvpErreur<clsMiccomptewebUserNewPassword>(clsDonnee, LG_CODELANGUE, "WSB0014") };
            // Uniqueness is checked only when the login actually changes, and only among accounts
            // of the same CW_TYPEOPERATEUR. For example, login "agent1" may exist once as an
            // operator and once as a client.
            if (SL_LOGINNEW != SL_LOGINOLD && Convert.ToInt32(clsDonnee.pvgExecuterRequeteScalaire("SELECT COUNT(*) FROM MICCOMPTEWEB WHERE SL_LOGIN = @SL_LOGINNEW AND CW_TYPEOPERATEUR = @CW_TYPEOPERATEUR",
                    new object[] { "@SL_LOGINNEW", "@CW_TYPEOPERATEUR" }, new object[] { SL_LOGINNEW, CW_TYPEOPERATEUR })) > 0)
                return new List<clsMiccomptewebUserNewPassword> { pvpErreur<clsMiccomptewebUserNewPassword>(clsDonnee, LG_CODELANGUE, "WSB0015") };

            // The subquery finds the account again by its old login and password, so the row
            // changed is the one the checks above were made on.
            clsDonnee.pvgExecuterRequete("UPDATE MICCOMPTEWEB SET SL_LOGIN = @SL_LOGINNEW, SL_MOTPASSE = @SL_MOTPASSENEW WHERE CW_IDCOMPTEWEB = (SELECT CW_IDCOMPTEWEB " + vlpCompte + ")",
                vlpNomParametre, vlpValeurParametre);
            clsMiccomptewebUserNewPassword clsMiccomptewebUserNewPassword = pvpMessage<clsMiccomptewebUserNewPassword>(clsDonnee, LG_CODELANGUE, "WSB0010", "TRUE");
            // SL_LOGINNEW is echoed because the account now answers to it.
            clsMiccomptewebUserNewPassword.SL_LOGIN = SL_LOGINNEW;
            return new List<clsMiccomptewebUserNewPassword> { clsMiccomptewebUserNewPassword };
        }
        #endregion

        #region Telephones des operateurs
        //------------------------------------------------------------------------------
        //Enregistrement du telephone (adresse MAC) d'un operateur pour l'agence, et SMS portant son code de validation
        //L'operateur est celui de l'agence qui a ce numero de telephone quand il n'est pas donne
        //------------------------------------------------------------------------------
        public List<clsTelephoneoperateur> pvgTelephoneoperateurCreationcpte(clsDonnee clsDonnee, string LG_CODELANGUE, string AG_CODEAGENCE, string OS_MACADRESSE, string OS_CODEVALIDATION, string OS_TELEPHONE, string OP_CODEOPERATEUR, string TYPEOPERATION)
        {
            // Convert.ToString turns a missing operator into "", so the row is then saved with an
            // empty operator code.
            if (string.IsNullOrEmpty(OP_CODEOPERATEUR))
                OP_CODEOPERATEUR = Convert.ToString(clsDonnee.pvgExecuterRequeteScalaire("SELECT OP_CODEOPERATEUR FROM OPERATEUR WHERE AG_CODEAGENCE = @AG_CODEAGENCE AND OP_TELEPHONE = @OS_TELEPHONE",
                    new object[] { "@AG_CODEAGENCE", "@OS_TELEPHONE" }, new object[] { AG_CODEAGENCE, OS_TELEPHONE }));
            // A code given by the caller is kept. Only a missing one is drawn at random.
            if (string.IsNullOrEmpty(OS_CODEVALIDATION))
                OS_CODEVALIDATION = pvpCodeAleatoire(6);
            DateTime vlpMaintenant = DateTime.Now;
            // INSERT OR REPLACE replaces a row that conflicts on a unique constraint instead of
            // failing, so saving the same phone again overwrites its code and creation time.
            clsDonnee.pvgExecuterRequete(
                "INSERT OR REPLACE INTO TELEPHONEOPERATEUR (AG_CODEAGENCE, OS_MACADRESSE, OS_CODEVALIDATION, OS_TELEPHONE, OP_CODEOPERATEUR, OS_DATECREATION) " +
                "VALUES (@AG_CODEAGENCE, @OS_MACADRESSE, @OS_CODEVALIDATION, @OS_TELEPHONE, @OP_CODEOPERATEUR, @OS_DATECREATION)",
                new object[] { "@AG_CODEAGENCE", "@OS_MACADRESSE", "@OS_CODEVALIDATION", "@OS_TELEPHONE", "@OP_CODEOPERATEUR", "@OS_DATECREATION" },
                new object[] { AG_CODEAGENCE, OS_MACADRESSE, OS_CODEVALIDATION, OS_TELEPHONE, OP_CODEOPERATEUR, vlpMaintenant.ToString("yyyy-MM-dd HH:mm:ss") });

            // The saved row is read back by MAC address (type "02"), which adds PV_CODEPOINTVENTE
            // from the operator. If it is not found, the WSB0016 error object is the one filled in
            // below.
            clsTelephoneoperateur clsTelephoneoperateur = pvgTelephoneoperateur(clsDonnee, LG_CODELANGUE, AG_CODEAGENCE, OS_MACADRESSE, "", "02")[0];
            clsTelephoneoperateur.CO_CODECOMPTE = "";
            clsTelephoneoperateur.OB_NOMOBJET = "";
            clsTelephoneoperateur.OP_DATEOPERATION = vlpMaintenant.ToString("dd/MM/yyyy");
            clsTelephoneoperateur.SL_LIBELLE1 = AG_CODEAGENCE;
            clsTelephoneoperateur.SL_LIBELLE2 = OS_CODEVALIDATION;
            // Only the template text is kept. The subject at index 1 is dropped.
            clsTelephoneoperateur.SL_SMSOPERATEUR = pvpTexteModeleSms(clsDonnee, LG_CODELANGUE, "TELEPHONEOPERATEUR", AG_CODEAGENCE, OS_CODEVALIDATION)[0];
            return new List<clsTelephoneoperateur> { clsTelephoneoperateur };
        }

        //------------------------------------------------------------------------------
        //Telephone enregistre pour l'agence : TYPEOPERATION "01" par son code de validation, "02" par son adresse MAC
        //------------------------------------------------------------------------------
        public List<clsTelephoneoperateur> pvgTelephoneoperateur(clsDonnee clsDonnee, string LG_CODELANGUE, string AG_CODEAGENCE, string OS_MACADRESSE, string OS_CODEVALIDATION, string TYPEOPERATION)
        {
            // Any TYPEOPERATION other than "01" or "02" matches no row and so returns WSB0016. The
            // LEFT JOIN with IFNULL gives "" for PV_CODEPOINTVENTE when the operator is unknown.
            DataTable vlpTable = clsDonnee.pvgExecuterRequeteDataSet(
                "SELECT T.AG_CODEAGENCE, T.OS_MACADRESSE, T.OS_CODEVALIDATION, T.OS_TELEPHONE, T.OP_CODEOPERATEUR, IFNULL(O.PV_CODEPOINTVENTE, '') AS PV_CODEPOINTVENTE " +
                "FROM TELEPHONEOPERATEUR T LEFT JOIN OPERATEUR O ON O.OP_CODEOPERATEUR = T.OP_CODEOPERATEUR WHERE T.AG_CODEAGENCE = @AG_CODEAGENCE " +
                "AND ((@TYPEOPERATION = '01' AND T.OS_CODEVALIDATION = @OS_CODEVALIDATION) OR (@TYPEOPERATION = '02' AND T.OS_MACADRESSE = @OS_MACADRESSE))",
                new object[] { "@AG_CODEAGENCE", "@TYPEOPERATION", "@OS_CODEVALIDATION", "@OS_MACADRESSE" },
                new object[] { AG_CODEAGENCE, TYPEOPERATION, OS_CODEVALIDATION, OS_MACADRESSE }).Tables[0];
            if (vlpTable.Rows.Count == 0)
                return new List<clsTelephoneoperateur> { pvpErreur<clsTelephoneoperateur>(clsDonnee, LG_CODELANGUE, "WSB0016") };
            // If several rows match, only the first is returned.
            clsTelephoneoperateur clsTelephoneoperateur = pvpLigneVersObjet<clsTelephoneoperateur>(vlpTable.Rows[0]);
            pvpResultat(clsTelephoneoperateur, "WSB0010", "TRUE", pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "WSB0010", "01")[0].SL_MESSAGE);
            return new List<clsTelephoneoperateur> { clsTelephoneoperateur };
        }
        #endregion

        #region Jetons
        //------------------------------------------------------------------------------
        //TYPEOPERATION "2" : controle (et consommation) du jeton TK_TOKEN de l'epargnant pour ce type d'operation;
        //sinon : nouveau jeton, qui annule les precedents non utilises
        //------------------------------------------------------------------------------
        public clsHttoken pvgDemandeToken(clsDonnee clsDonnee, string AG_CODEAGENCE, string TK_TOKEN, string TK_CODETYPEOPERATION, string EJ_IDEPARGNANTJOURNALIER, string TYPEOPERATION)
        {
            // Both branches pass all five names. In the check branch, the creation-time value is
            // null, and its query does not use it.
            object[] vlpNomParametre = { "@AG_CODEAGENCE", "@EJ_IDEPARGNANTJOURNALIER", "@TK_CODETYPEOPERATION", "@TK_TOKEN", "@TK_DATECREATION" };
            // Only unused tokens ('N') of this agency, saver and operation type are affected.
            string vlpJeton = "WHERE AG_CODEAGENCE = @AG_CODEAGENCE AND EJ_IDEPARGNANTJOURNALIER = @EJ_IDEPARGNANTJOURNALIER AND TK_CODETYPEOPERATION = @TK_CODETYPEOPERATION AND TK_STATUT = 'N'";
            clsHttoken clsHttoken;
            if (TYPEOPERATION == "2")
            {
                // One UPDATE both checks and consumes the token. A count of 0 means the token is
                // wrong, already used or cancelled (WSB0017). After status 'U', a second call with
                // the same token also gets 0.
                int vlpNombre = clsDonnee.pvgExecuterRequete("UPDATE TOKEN SET TK_STATUT = 'U' " + vlpJeton + " AND TK_TOKEN = @TK_TOKEN", vlpNomParametre,
                    new object[] { AG_CODEAGENCE, EJ_IDEPARGNANTJOURNALIER, TK_CODETYPEOPERATION, TK_TOKEN, null });
                if (vlpNombre == 0) return pvpErreur<clsHttoken>(clsDonnee, "", "WSB0017");
            }
            else
            {
                TK_TOKEN = pvpCodeAleatoire(6);
                object[] vlpValeurParametre = { AG_CODEAGENCE, EJ_IDEPARGNANTJOURNALIER, TK_CODETYPEOPERATION, TK_TOKEN, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") };
                // Earlier unused tokens are set to 'A' before the insert. If the order were
                // reversed, this UPDATE would also cancel the new token.
                clsDonnee.pvgExecuterRequete("UPDATE TOKEN SET TK_STATUT = 'A' " + vlpJeton, vlpNomParametre, vlpValeurParametre);
                clsDonnee.pvgExecuterRequete("INSERT INTO TOKEN (AG_CODEAGENCE, EJ_IDEPARGNANTJOURNALIER, TK_CODETYPEOPERATION, TK_TOKEN, TK_DATECREATION) " +
                    "VALUES (@AG_CODEAGENCE, @EJ_IDEPARGNANTJOURNALIER, @TK_CODETYPEOPERATION, @TK_TOKEN, @TK_DATECREATION)", vlpNomParametre, vlpValeurParametre);
            }
            // The language code is passed as "".
            clsHttoken = pvpMessage<clsHttoken>(clsDonnee, "", "WSB0010", "TRUE");
            clsHttoken.AG_CODEAGENCE = AG_CODEAGENCE;
            clsHttoken.EJ_IDEPARGNANTJOURNALIER = EJ_IDEPARGNANTJOURNALIER;
            clsHttoken.TK_CODETYPEOPERATION = TK_CODETYPEOPERATION;
            // In the check branch, the caller's token is echoed. Otherwise the newly issued token
            // is returned.
            clsHttoken.TK_TOKEN = TK_TOKEN;
            return clsHttoken;
        }
        #endregion
    }
}
