/*
 * Turns requests from the mobile service into parameterised SQL queries run through clsDonnee, and
 * returns each answer as a list of result objects that carry SL_CODEMESSAGE, SL_RESULTAT and
 * SL_MESSAGE. Rows are copied into objects by matching column names to property names. Messages
 * are looked up by code in the caller's language, with French as the fallback. Connection writes a
 * new session key and sets the connected flag. The session check later requires both, and
 * disconnection clears them. Most list methods go through one helper, so an empty result comes
 * back as a single "FALSE" element instead of an empty list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using TontineMobile.BOJ;
using TontineMobile.WSTOOLS;

namespace TontineMobile.WSBLL
{
    /// <summary>
    /// Regles de gestion appelees par le service mobile : messages, controles, connexion, listes
    /// </summary>
    public partial class clsTontinewebWSBLL
    {
        #region Outils
        //------------------------------------------------------------------------------
        //Copie chaque colonne de la ligne dans la propriete de meme nom de l'objet
        //------------------------------------------------------------------------------
        private static T pvpLigneVersObjet<T>(DataRow vppLigne) where T : new()
        {
            // Requires a public parameterless constructor. Properties with no matching column keep
            // their default values.
            T vlpObjet = new T();
            foreach (DataColumn vlpColonne in vppLigne.Table.Columns)
            {
                // The match is on the exact column name, so a SQL alias such as "CW_NOMPRENOM AS
                // SL_NOMPRENOM" is how a column reaches a property whose name differs from the
                // table's.
                PropertyInfo vlpPropriete = typeof(T).GetProperty(vlpColonne.ColumnName);
                // Columns with no property of that name are ignored. NULL values are skipped, so
                // the property keeps its default value instead of receiving DBNull.
                if (vlpPropriete == null || vppLigne[vlpColonne] == DBNull.Value) continue;
                // Strings are filled with ToString(). Other property types go through
                // Convert.ChangeType, so a 64-bit integer column can fill an int property as long
                // as the value fits.
                vlpPropriete.SetValue(vlpObjet, vlpPropriete.PropertyType == typeof(string)
                    ? vppLigne[vlpColonne].ToString()
                    : Convert.ChangeType(vppLigne[vlpColonne], vlpPropriete.PropertyType));
            }
            return vlpObjet;
        }

        /// <summary>
        /// Sets the three result fields by reflection, so any type passed here must expose public
        /// writable string properties with exactly these names. Otherwise GetProperty returns null
        /// and the call fails.
        /// </summary>
        private static void pvpResultat(object vppObjet, string SL_CODEMESSAGE, string SL_RESULTAT, string SL_MESSAGE)
        {
            vppObjet.GetType().GetProperty("SL_CODEMESSAGE").SetValue(vppObjet, SL_CODEMESSAGE);
            vppObjet.GetType().GetProperty("SL_RESULTAT").SetValue(vppObjet, SL_RESULTAT);
            vppObjet.GetType().GetProperty("SL_MESSAGE").SetValue(vppObjet, SL_MESSAGE);
        }

        //------------------------------------------------------------------------------
        //Liste des lignes de la requete; sans ligne, un element "FALSE" avec le message WSB0001
        //------------------------------------------------------------------------------
        private List<T> pvpListe<T>(clsDonnee clsDonnee, string LG_CODELANGUE, string vppRequete, object[] vppNomParametre, object[] vppValeurParametre) where T : new()
        {
            // The caller always receives at least one element: one per row, or the single error
            // element added below.
            List<T> vlpListe = new List<T>();
            foreach (DataRow vlpLigne in clsDonnee.pvgExecuterRequeteDataSet(vppRequete, vppNomParametre, vppValeurParametre).Tables[0].Rows)
            {
                T vlpObjet = pvpLigneVersObjet<T>(vlpLigne);
                // Rows that were found are marked "TRUE", with an empty code and message, so the
                // client can tell data rows from the error element.
                pvpResultat(vlpObjet, "", "TRUE", "");
                vlpListe.Add(vlpObjet);
            }
            // An empty query result becomes one "FALSE" object whose message is WSB0001 in the
            // requested language.
            if (vlpListe.Count == 0)
                vlpListe.Add(pvpErreur<T>(clsDonnee, LG_CODELANGUE, "WSB0001"));
            return vlpListe;
        }

        //------------------------------------------------------------------------------
        //Objet "FALSE" portant le message du code dans la langue
        //------------------------------------------------------------------------------
        private T pvpErreur<T>(clsDonnee clsDonnee, string LG_CODELANGUE, string MS_CODEMESSAGE) where T : new()
        {
            // Shortcut for an error answer: the same message lookup as pvpMessage, with the result
            // forced to "FALSE".
            return pvpMessage<T>(clsDonnee, LG_CODELANGUE, MS_CODEMESSAGE, "FALSE");
        }

        private T pvpMessage<T>(clsDonnee clsDonnee, string LG_CODELANGUE, string MS_CODEMESSAGE, string SL_RESULTAT) where T : new()
        {
            // Builds an empty object of the requested type, so only the three result fields carry
            // information.
            T vlpObjet = new T();
            // pvgMobileSystemeException always returns exactly one element, so taking index 0 is
            // valid. Its own "FALSE" is replaced by the SL_RESULTAT passed here, which is how
            // success messages such as WSB0010 come back as "TRUE".
            pvpResultat(vlpObjet, MS_CODEMESSAGE, SL_RESULTAT, pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, MS_CODEMESSAGE, "01")[0].SL_MESSAGE);
            return vlpObjet;
        }

        #endregion

        #region Messages du systeme
        //------------------------------------------------------------------------------
        //Message du code dans la langue (francais si la langue est vide ou inconnue)
        //------------------------------------------------------------------------------
        public List<clsMiccomptewebResultat> pvgMobileSystemeException(clsDonnee clsDonnee, string LG_CODELANGUE, string MS_CODEMESSAGE, string TYPEOPERATION)
        {
            // The query accepts rows in the requested language or in 'FR' and sorts the exact
            // language first. With LIMIT 1, "en" becomes "EN" and returns the EN text if it
            // exists, and the FR text otherwise. A null language becomes "" and falls back to FR.
            object vlpMessage = clsDonnee.pvgExecuterRequeteScalaire(
                "SELECT MS_LIBELLE FROM MOBILEMESSAGE WHERE MS_CODEMESSAGE = @MS_CODEMESSAGE AND LG_CODELANGUE IN (@LG_CODELANGUE, 'FR') " +
                "ORDER BY CASE WHEN LG_CODELANGUE = @LG_CODELANGUE THEN 0 ELSE 1 END LIMIT 1",
                new object[] { "@MS_CODEMESSAGE", "@LG_CODELANGUE" },
                new object[] { MS_CODEMESSAGE, (LG_CODELANGUE ?? "").ToUpper() });
            clsMiccomptewebResultat clsMiccomptewebResultat = new clsMiccomptewebResultat();
            clsMiccomptewebResultat.SL_CODEMESSAGE = MS_CODEMESSAGE;
            // The result is always "FALSE" here. Callers that report success overwrite it.
            clsMiccomptewebResultat.SL_RESULTAT = "FALSE";
            // If the code has no text in either language, the code itself is returned as the
            // message, so the client still receives something readable.
            clsMiccomptewebResultat.SL_MESSAGE = vlpMessage == null ? MS_CODEMESSAGE : vlpMessage.ToString();
            return new List<clsMiccomptewebResultat> { clsMiccomptewebResultat };
        }
        #endregion

        #region Controles : cle de session et licence
        //------------------------------------------------------------------------------
        //Version de l'APK, puis la session ouverte a la connexion
        //TYPEOPERATION "01" : compte client, "03" : compte operateur, "02" : version seule sans login
        //------------------------------------------------------------------------------
        public List<clsMiccomptewebResultat> pvgValidationdelaCledeSession(clsDonnee clsDonnee, string LG_CODELANGUE, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string TYPEOPERATION)
        {
            // The version sent by the application must equal the VERSIONAPK parameter exactly as
            // text, so "1.2" and "1.2.0" do not match. A missing parameter is treated as a
            // mismatch (WSB0002).
            object PP_VALEUR = clsDonnee.pvgExecuterRequeteScalaire("SELECT PP_VALEUR FROM PARAMETRE WHERE PP_CODEPARAMETRE = 'VERSIONAPK'", null, null);
            if (PP_VALEUR == null || PP_VALEUR.ToString() != SL_VERSIONAPK)
                return new List<clsMiccomptewebResultat> { pvpErreur<clsMiccomptewebResultat>(clsDonnee, LG_CODELANGUE, "WSB0002") };
            // The session check is skipped only when TYPEOPERATION is "02" and the login is empty.
            // A "02" call that does send a login is still checked against its session.
            if (TYPEOPERATION != "02" || !string.IsNullOrEmpty(SL_LOGIN))
            {
                // A match needs the login, password and session key written at connection time,
                // with the connected flag 'O'. Type "01" also requires a client id on the account
                // and "03" an operator code. Any other type applies only the base conditions.
                object vlpNombre = clsDonnee.pvgExecuterRequeteScalaire(
                    "SELECT COUNT(*) FROM MICCOMPTEWEB WHERE SL_LOGIN = @SL_LOGIN AND SL_MOTPASSE = @SL_MOTPASSE AND SL_CLESESSION = @SL_CLESESSION AND CW_CONNECTE = 'O' " +
                    "AND (@TYPEOPERATION <> '01' OR IFNULL(CL_IDCLIENT, '') <> '') AND (@TYPEOPERATION <> '03' OR IFNULL(OP_CODEOPERATEUR, '') <> '')",
                    new object[] { "@SL_LOGIN", "@SL_MOTPASSE", "@SL_CLESESSION", "@TYPEOPERATION" },
                    new object[] { SL_LOGIN, SL_MOTDEPASSE, SL_CLESESSION, TYPEOPERATION });
                // A count of zero means no open session matches: WSB0003.
                if (Convert.ToInt32(vlpNombre) == 0)
                    return new List<clsMiccomptewebResultat> { pvpErreur<clsMiccomptewebResultat>(clsDonnee, LG_CODELANGUE, "WSB0003") };
            }
            // Both checks passed: WSB0010 with "TRUE".
            return new List<clsMiccomptewebResultat> { pvpMessage<clsMiccomptewebResultat>(clsDonnee, LG_CODELANGUE, "WSB0010", "TRUE") };
        }

        //------------------------------------------------------------------------------
        //Login et mot de passe d'un compte web, pour les operations sans cle de session
        //------------------------------------------------------------------------------
        public List<clsMiccomptewebResultat> pvgValidationduLogin(clsDonnee clsDonnee, string LG_CODELANGUE, string SL_LOGIN, string SL_MOTPASSE)
        {
            // Checks only that the login and password match an account. The session key and
            // connected flag are not looked at.
            object vlpNombre = clsDonnee.pvgExecuterRequeteScalaire("SELECT COUNT(*) FROM MICCOMPTEWEB WHERE SL_LOGIN = @SL_LOGIN AND SL_MOTPASSE = @SL_MOTPASSE",
                new object[] { "@SL_LOGIN", "@SL_MOTPASSE" }, new object[] { SL_LOGIN, SL_MOTPASSE });
            if (Convert.ToInt32(vlpNombre) == 0)
                return new List<clsMiccomptewebResultat> { pvpErreur<clsMiccomptewebResultat>(clsDonnee, LG_CODELANGUE, "WSB0006") };
            return new List<clsMiccomptewebResultat> { pvpMessage<clsMiccomptewebResultat>(clsDonnee, LG_CODELANGUE, "WSB0010", "TRUE") };
        }

        //------------------------------------------------------------------------------
        //Licence du terminal (adresse MAC) : enregistree et non expiree
        //------------------------------------------------------------------------------
        public List<clsMiccomptewebResultat> pvgValidationdelaLicence(clsDonnee clsDonnee, string LG_CODELANGUE, string OS_MACADRESSE, string TYPEOPERATION)
        {
            // The licence is looked up by the terminal's MAC address. If no end date comes back,
            // the terminal is treated as unregistered (WSB0004).
            object LI_DATEFIN = clsDonnee.pvgExecuterRequeteScalaire("SELECT LI_DATEFIN FROM LICENCE WHERE LI_MACADRESSE = @OS_MACADRESSE",
                new object[] { "@OS_MACADRESSE" }, new object[] { OS_MACADRESSE });
            if (LI_DATEFIN == null)
                return new List<clsMiccomptewebResultat> { pvpErreur<clsMiccomptewebResultat>(clsDonnee, LG_CODELANGUE, "WSB0004") };
            // The stored date is parsed from its text form, so that text must be readable by
            // DateTime.Parse. The comparison is strictly earlier than today, so a licence ending
            // today still passes and one that ended yesterday gets WSB0005.
            if (DateTime.Parse(LI_DATEFIN.ToString()) < DateTime.Today)
                return new List<clsMiccomptewebResultat> { pvpErreur<clsMiccomptewebResultat>(clsDonnee, LG_CODELANGUE, "WSB0005") };
            // Registered and not expired: WSB0010 with "TRUE".
            return new List<clsMiccomptewebResultat> { pvpMessage<clsMiccomptewebResultat>(clsDonnee, LG_CODELANGUE, "WSB0010", "TRUE") };
        }
        #endregion

        #region Connexion et deconnexion
        //------------------------------------------------------------------------------
        //Connexion : controle du login et du mot de passe, nouvelle cle de session, nombre de connexions
        //------------------------------------------------------------------------------
        public List<clsMiccomptewebUserLogin> pvgChargerAPartirDataSet(clsDonnee clsDonnee, string LG_CODELANGUE, string SL_LOGIN, string SL_MOTPASSE, string TYPEOPERATEUR)
        {
            // The same three values identify the account in both the SELECT and the UPDATE below,
            // so both statements reach the same row or rows.
            object[] vlpNomParametre = { "@SL_LOGIN", "@SL_MOTPASSE", "@TYPEOPERATEUR" };
            object[] vlpValeurParametre = { SL_LOGIN, SL_MOTPASSE, TYPEOPERATEUR };
            // The aliases SL_NOMPRENOM and SL_NOMBRECONNECTION let pvpLigneVersObjet fill
            // properties whose names differ from the table columns.
            DataTable vlpTable = clsDonnee.pvgExecuterRequeteDataSet(
                "SELECT AG_CODEAGENCE, OP_CODEOPERATEUR, CL_IDCLIENT, SL_LOGIN, CW_NOMPRENOM AS SL_NOMPRENOM, CL_TELEPHONE, CL_EMAIL, CW_NOMBRECONNECTION AS SL_NOMBRECONNECTION " +
                "FROM MICCOMPTEWEB WHERE SL_LOGIN = @SL_LOGIN AND SL_MOTPASSE = @SL_MOTPASSE AND CW_TYPEOPERATEUR = @TYPEOPERATEUR",
                vlpNomParametre, vlpValeurParametre).Tables[0];
            // Wrong login, wrong password or wrong operator type all give the same answer:
            // WSB0006.
            if (vlpTable.Rows.Count == 0)
                return new List<clsMiccomptewebUserLogin> { pvpErreur<clsMiccomptewebUserLogin>(clsDonnee, LG_CODELANGUE, "WSB0006") };

            // Only the first matching row is returned. Its SL_NOMBRECONNECTION was read before the
            // increment below, so it holds the count from before this connection.
            clsMiccomptewebUserLogin clsMiccomptewebUserLogin = pvpLigneVersObjet<clsMiccomptewebUserLogin>(vlpTable.Rows[0]);
            // The "N" format gives 32 hexadecimal digits without hyphens. This key is what the
            // client must send back to pvgValidationdelaCledeSession.
            clsMiccomptewebUserLogin.SL_CLESESSION = Guid.NewGuid().ToString("N");
            // A single timestamp is taken so that the stored connection date, the fallback working
            // day and the notification text all agree.
            DateTime vlpMaintenant = DateTime.Now;
            // Storing the key and setting CW_CONNECTE to 'O' is what lets later session checks
            // succeed. Each connection replaces the previous key, so an older key stops matching.
            clsDonnee.pvgExecuterRequete(
                "UPDATE MICCOMPTEWEB SET SL_CLESESSION = @SL_CLESESSION, CW_CONNECTE = 'O', CW_NOMBRECONNECTION = CW_NOMBRECONNECTION + 1, CW_DATECONNEXION = @CW_DATECONNEXION " +
                "WHERE SL_LOGIN = @SL_LOGIN AND SL_MOTPASSE = @SL_MOTPASSE AND CW_TYPEOPERATEUR = @TYPEOPERATEUR",
                new object[] { "@SL_CLESESSION", "@CW_DATECONNEXION", "@SL_LOGIN", "@SL_MOTPASSE", "@TYPEOPERATEUR" },
                new object[] { clsMiccomptewebUserLogin.SL_CLESESSION, vlpMaintenant.ToString("yyyy-MM-dd HH:mm:ss"), SL_LOGIN, SL_MOTPASSE, TYPEOPERATEUR });

            //Journee de travail ouverte de l'agence (a defaut, la date du jour)
            object JT_DATEJOURNEETRAVAIL = clsDonnee.pvgExecuterRequeteScalaire(
                "SELECT MAX(JT_DATEJOURNEETRAVAIL) FROM JOURNEETRAVAIL WHERE AG_CODEAGENCE = @AG_CODEAGENCE AND JT_STATUT = 'O'",
                new object[] { "@AG_CODEAGENCE" }, new object[] { clsMiccomptewebUserLogin.AG_CODEAGENCE });
            // MAX over no rows still returns one row holding NULL, which is why DBNull is tested
            // as well as null. When the agency has no open working day, today's date is sent in
            // yyyy-MM-dd form.
            clsMiccomptewebUserLogin.JT_DATEJOURNEETRAVAIL = JT_DATEJOURNEETRAVAIL == null || JT_DATEJOURNEETRAVAIL == DBNull.Value
                ? vlpMaintenant.ToString("yyyy-MM-dd") : JT_DATEJOURNEETRAVAIL.ToString();

            //Message de notification de la connexion (SMS et e-mail)
            clsMiccomptewebUserLogin.SL_LIBELLE1 = SL_LOGIN;
            // The connection time is kept to the minute for the notification text.
            clsMiccomptewebUserLogin.SL_LIBELLE2 = vlpMaintenant.ToString("yyyy-MM-dd HH:mm");
            // The CONNEXION template is read from row 0 below, so a template must exist in the
            // requested language or in FR.
            DataTable vlpModele = pvpModeleSms(clsDonnee, LG_CODELANGUE, "CONNEXION");
            clsMiccomptewebUserLogin.SL_MESSAGEOBJET = vlpModele.Rows[0]["SM_OBJET"].ToString();
            // SM_LIBELLE is used as a composite format string: {0} receives the login and {1} the
            // connection time.
            clsMiccomptewebUserLogin.SL_MESSAGECLIENT = string.Format(vlpModele.Rows[0]["SM_LIBELLE"].ToString(), clsMiccomptewebUserLogin.SL_LIBELLE1, clsMiccomptewebUserLogin.SL_LIBELLE2);
            // On success the code is WSB0007 and the result "TRUE", with the message text looked
            // up in the requested language.
            pvpResultat(clsMiccomptewebUserLogin, "WSB0007", "TRUE", pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "WSB0007", "01")[0].SL_MESSAGE);
            return new List<clsMiccomptewebUserLogin> { clsMiccomptewebUserLogin };
        }

        //------------------------------------------------------------------------------
        //Modele de SMS du code dans la langue (francais a defaut)
        //------------------------------------------------------------------------------
        private DataTable pvpModeleSms(clsDonnee clsDonnee, string LG_CODELANGUE, string SM_CODEMODELE)
        {
            // Uses the same language preference as the message lookup: the exact language first,
            // otherwise FR, and at most one row.
            return clsDonnee.pvgExecuterRequeteDataSet(
                "SELECT SM_OBJET, SM_LIBELLE FROM SMSMODELE WHERE SM_CODEMODELE = @SM_CODEMODELE AND LG_CODELANGUE IN (@LG_CODELANGUE, 'FR') " +
                "ORDER BY CASE WHEN LG_CODELANGUE = @LG_CODELANGUE THEN 0 ELSE 1 END LIMIT 1",
                new object[] { "@SM_CODEMODELE", "@LG_CODELANGUE" }, new object[] { SM_CODEMODELE, (LG_CODELANGUE ?? "").ToUpper() }).Tables[0];
        }

        //------------------------------------------------------------------------------
        //Deconnexion : fermeture de la session du compte
        //------------------------------------------------------------------------------
        public List<clsMiccomptewebUserLogin> pvgUserLoginDeconnection(clsDonnee clsDonnee, string LG_CODELANGUE, string SL_LOGIN, string SL_MOTPASSE, string TYPEOPERATEUR)
        {
            // Clearing the key and setting CW_CONNECTE to 'N' makes every later session check fail
            // for this account until the next connection.
            int vlpNombre = clsDonnee.pvgExecuterRequete(
                "UPDATE MICCOMPTEWEB SET SL_CLESESSION = NULL, CW_CONNECTE = 'N' WHERE SL_LOGIN = @SL_LOGIN AND SL_MOTPASSE = @SL_MOTPASSE AND CW_TYPEOPERATEUR = @TYPEOPERATEUR",
                new object[] { "@SL_LOGIN", "@SL_MOTPASSE", "@TYPEOPERATEUR" }, new object[] { SL_LOGIN, SL_MOTPASSE, TYPEOPERATEUR });
            // The count returned by the update is used to detect an unknown account: zero gives
            // WSB0006, otherwise WSB0008 with "TRUE".
            if (vlpNombre == 0)
                return new List<clsMiccomptewebUserLogin> { pvpErreur<clsMiccomptewebUserLogin>(clsDonnee, LG_CODELANGUE, "WSB0006") };
            return new List<clsMiccomptewebUserLogin> { pvpMessage<clsMiccomptewebUserLogin>(clsDonnee, LG_CODELANGUE, "WSB0008", "TRUE") };
        }
        #endregion

        #region Client et agence
        //------------------------------------------------------------------------------
        //Client de l'agence (type employe ou client), pour l'operateur s'il est donne
        //------------------------------------------------------------------------------
        public List<clsClient> pvgVerificationClient(clsDonnee clsDonnee, string AG_CODEAGENCE, string CL_CODECLIENT, string OP_CODEOPERATEUR, string LG_CODELANGUE, string TYPEEMPLOYECLIENT)
        {
            // The client type must equal TYPEEMPLOYECLIENT. The operator filter applies only when
            // OP_CODEOPERATEUR is neither null nor empty. Otherwise a client belonging to any
            // operator of the agency is returned.
            DataTable vlpTable = clsDonnee.pvgExecuterRequeteDataSet(
                "SELECT AG_CODEAGENCE, CL_IDCLIENT, CL_CODECLIENT, CL_NOMCLIENT, CL_PRENOMSCLIENT, CL_TELEPHONE, CL_EMAIL, OP_CODEOPERATEUR, CL_TYPECLIENT FROM MICCLIENT " +
                "WHERE AG_CODEAGENCE = @AG_CODEAGENCE AND CL_CODECLIENT = @CL_CODECLIENT AND CL_TYPECLIENT = @CL_TYPECLIENT " +
                "AND (IFNULL(@OP_CODEOPERATEUR, '') = '' OR OP_CODEOPERATEUR = @OP_CODEOPERATEUR)",
                new object[] { "@AG_CODEAGENCE", "@CL_CODECLIENT", "@CL_TYPECLIENT", "@OP_CODEOPERATEUR" },
                new object[] { AG_CODEAGENCE, CL_CODECLIENT, TYPEEMPLOYECLIENT, OP_CODEOPERATEUR }).Tables[0];
            // No client matching all these conditions gives WSB0009.
            if (vlpTable.Rows.Count == 0)
                return new List<clsClient> { pvpErreur<clsClient>(clsDonnee, LG_CODELANGUE, "WSB0009") };
            // Only the first matching row is returned, marked "TRUE" with an empty message.
            clsClient clsClient = pvpLigneVersObjet<clsClient>(vlpTable.Rows[0]);
            pvpResultat(clsClient, "", "TRUE", "");
            return new List<clsClient> { clsClient };
        }

        //------------------------------------------------------------------------------
        //Agence : OE_PARAM = { AG_CODEAGENCE }
        //------------------------------------------------------------------------------
        public DataSet pvgChargerDansDataSetAgence(clsDonnee clsDonnee, clsObjetEnvoi clsObjetEnvoi)
        {
            // The agency code is read from the first element of OE_PARAM. The raw DataSet is
            // returned, with no result fields and no error element when nothing is found.
            return clsDonnee.pvgExecuterRequeteDataSet(
                "SELECT AG_CODEAGENCE, AG_RAISONSOCIAL, AG_TELEPHONE, AG_EMAIL, AG_EMAILMOTDEPASSE FROM AGENCE WHERE AG_CODEAGENCE = @AG_CODEAGENCE",
                new object[] { "@AG_CODEAGENCE" }, new object[] { clsObjetEnvoi.OE_PARAM[0] });
        }
        #endregion

        #region Listes
        public List<clsPieceidentite> pvgChargerDansDataSetPourComboPieceidentite(clsDonnee clsDonnee, string LG_CODELANGUE)
        {
            // Like each list below that calls pvpListe, an empty table comes back as one "FALSE"
            // element carrying WSB0001.
            return pvpListe<clsPieceidentite>(clsDonnee, LG_CODELANGUE, "SELECT PI_CODEPIECE, PI_LIBELLE FROM PIECEIDENTITE ORDER BY PI_CODEPIECE", null, null);
        }

        public List<clsTontinemise> pvgChargerDansDataSetPourComboMise(clsDonnee clsDonnee, string LG_CODELANGUE)
        {
            // Stakes are sorted by MI_VALEUR, which orders them by value rather than by code.
            return pvpListe<clsTontinemise>(clsDonnee, LG_CODELANGUE, "SELECT MI_CODEMISE, MI_VALEUR, MI_LIBELLE FROM TONTINEMISE ORDER BY MI_VALEUR", null, null);
        }

        public List<clsActivite> pvgChargerDansDataSetPourComboActivite(clsDonnee clsDonnee, string LG_CODELANGUE)
        {
            return pvpListe<clsActivite>(clsDonnee, LG_CODELANGUE, "SELECT AC_CODEACTIVITE, AC_LIBELLE FROM ACTIVITE ORDER BY AC_CODEACTIVITE", null, null);
        }

        //------------------------------------------------------------------------------
        //Communes, de la ville si elle est donnee
        //------------------------------------------------------------------------------
        public List<clsCommune> pvgChargerDansDataSetPourComboCommune(clsDonnee clsDonnee, string LG_CODELANGUE, string VL_CODEVILLE)
        {
            // A null or empty town code returns the communes of every town. Otherwise only those
            // of that town are returned.
            return pvpListe<clsCommune>(clsDonnee, LG_CODELANGUE,
                "SELECT CO_CODECOMMUNE, VL_CODEVILLE, CO_LIBELLE FROM COMMUNE WHERE IFNULL(@VL_CODEVILLE, '') = '' OR VL_CODEVILLE = @VL_CODEVILLE ORDER BY CO_LIBELLE",
                new object[] { "@VL_CODEVILLE" }, new object[] { VL_CODEVILLE });
        }

        //------------------------------------------------------------------------------
        //Commerciaux; TYPEOPERATION "02" : sauf le commercial CM_IDCOMMERCIAL
        //------------------------------------------------------------------------------
        public List<clsMiccommercial> pvgChargerDansDataSetPourComboCommercial(clsDonnee clsDonnee, string LG_CODELANGUE, string TYPEOPERATION, string CM_IDCOMMERCIAL)
        {
            // With TYPEOPERATION "02" the sales agent CM_IDCOMMERCIAL is left out. With any other
            // type every sales agent is listed and CM_IDCOMMERCIAL has no effect.
            return pvpListe<clsMiccommercial>(clsDonnee, LG_CODELANGUE,
                "SELECT CM_IDCOMMERCIAL, AG_CODEAGENCE, CM_NOMPRENOM, CM_TELEPHONE FROM MICCOMMERCIAL WHERE @TYPEOPERATION <> '02' OR CM_IDCOMMERCIAL <> @CM_IDCOMMERCIAL ORDER BY CM_NOMPRENOM",
                new object[] { "@TYPEOPERATION", "@CM_IDCOMMERCIAL" }, new object[] { TYPEOPERATION, CM_IDCOMMERCIAL });
        }

        public List<clsSituationmatrimoniale> pvgChargerDansDataSetPourComboSituationMatrimoniale(clsDonnee clsDonnee, string LG_CODELANGUE)
        {
            return pvpListe<clsSituationmatrimoniale>(clsDonnee, LG_CODELANGUE, "SELECT SM_CODESITUATIONMATRIMONIALE, SM_LIBELLE FROM SITUATIONMATRIMONIALE ORDER BY SM_CODESITUATIONMATRIMONIALE", null, null);
        }

        public List<clsTontineCarteTypecarnet> pvgChargerDansDataSetPourComboTontineCarteTypeCarnet(clsDonnee clsDonnee, string LG_CODELANGUE)
        {
            return pvpListe<clsTontineCarteTypecarnet>(clsDonnee, LG_CODELANGUE, "SELECT TC_CODECARTETYPECARNET, TC_LIBELLE FROM TONTINECARTETYPECARNET ORDER BY TC_CODECARTETYPECARNET", null, null);
        }

        public List<clsPays> pvgChargerDansDataSetPourComboPays(clsDonnee clsDonnee, string LG_CODELANGUE)
        {
            return pvpListe<clsPays>(clsDonnee, LG_CODELANGUE, "SELECT PY_CODEPAYS, PY_LIBELLE, PY_CODEPOSTALE FROM PAYS ORDER BY PY_LIBELLE", null, null);
        }

        public List<clsProfession> pvgChargerDansDataSetPourComboProfession(clsDonnee clsDonnee, string LG_CODELANGUE)
        {
            return pvpListe<clsProfession>(clsDonnee, LG_CODELANGUE, "SELECT PF_CODEPROFESSION, PF_LIBELLE FROM PROFESSION ORDER BY PF_CODEPROFESSION", null, null);
        }

        public List<clsPeriodicite> pvgChargerDansDataSetPourComboPeriodicite(clsDonnee clsDonnee, string LG_CODELANGUE)
        {
            return pvpListe<clsPeriodicite>(clsDonnee, LG_CODELANGUE, "SELECT PE_CODEPERIODICITE, PE_LIBELLE FROM PERIODICITE ORDER BY PE_CODEPERIODICITE", null, null);
        }

        public List<clsFormejuridique> pvgChargerDansDataSetPourComboFormjuridique(clsDonnee clsDonnee, string LG_CODELANGUE)
        {
            return pvpListe<clsFormejuridique>(clsDonnee, LG_CODELANGUE, "SELECT FJ_CODEFORMEJURIDIQUE, FJ_LIBELLE FROM FORMEJURIDIQUE ORDER BY FJ_CODEFORMEJURIDIQUE", null, null);
        }

        //------------------------------------------------------------------------------
        //Guichets de l'agence ouverts a l'operateur : ceux qui lui sont affectes et ceux qui ne le sont a personne
        //------------------------------------------------------------------------------
        public List<clsGuichet> pvgChargerDansDataSetPourComboGuichet(clsDonnee clsDonnee, string AG_CODEAGENCE, string LG_CODELANGUE, string OP_CODEOPERATEUR)
        {
            // A counter is listed when it belongs to the agency and is either assigned to no
            // operator (null or empty) or assigned to this operator. Counters assigned to other
            // operators are left out.
            return pvpListe<clsGuichet>(clsDonnee, LG_CODELANGUE,
                "SELECT GU_CODEGUICHET, AG_CODEAGENCE, GU_LIBELLE, OP_CODEOPERATEUR FROM GUICHET WHERE AG_CODEAGENCE = @AG_CODEAGENCE " +
                "AND (IFNULL(OP_CODEOPERATEUR, '') = '' OR OP_CODEOPERATEUR = @OP_CODEOPERATEUR) ORDER BY GU_CODEGUICHET",
                new object[] { "@AG_CODEAGENCE", "@OP_CODEOPERATEUR" }, new object[] { AG_CODEAGENCE, OP_CODEOPERATEUR });
        }

        public List<clsSexe> pvgChargerDansDataSetPourComboSexe(clsDonnee clsDonnee, string LG_CODELANGUE)
        {
            return pvpListe<clsSexe>(clsDonnee, LG_CODELANGUE, "SELECT SX_CODESEXE, SX_LIBELLE FROM SEXE ORDER BY SX_LIBELLE", null, null);
        }

        //------------------------------------------------------------------------------
        //Cartes de l'epargnant (de tous les epargnants sans epargnant, TYPEOPERATION "02")
        //------------------------------------------------------------------------------
        public List<clsTontineCarte> pvgChargerDansDataSetPourComboCartes(clsDonnee clsDonnee, string EJ_IDEPARGNANTJOURNALIER, string LG_CODELANGUE, string TYPEOPERATION)
        {
            // SELECT * sends every column, and only the columns that have a property of the same
            // name in clsTontineCarte are filled. A null or empty saver id returns the cards of
            // every saver.
            return pvpListe<clsTontineCarte>(clsDonnee, LG_CODELANGUE,
                "SELECT * FROM TONTINECARTE WHERE IFNULL(@EJ_IDEPARGNANTJOURNALIER, '') = '' OR EJ_IDEPARGNANTJOURNALIER = @EJ_IDEPARGNANTJOURNALIER ORDER BY AG_CODEAGENCE, CT_CODECARTE",
                new object[] { "@EJ_IDEPARGNANTJOURNALIER" }, new object[] { EJ_IDEPARGNANTJOURNALIER });
        }

        //------------------------------------------------------------------------------
        //Villes, du pays s'il est donne
        //------------------------------------------------------------------------------
        public List<clsVille> pvgChargerDansDataSetPourComboVille(clsDonnee clsDonnee, string LG_CODELANGUE, string PY_CODEPAYS)
        {
            // A null or empty country code returns the towns of every country.
            return pvpListe<clsVille>(clsDonnee, LG_CODELANGUE,
                "SELECT VL_CODEVILLE, PY_CODEPAYS, VL_LIBELLE FROM VILLE WHERE IFNULL(@PY_CODEPAYS, '') = '' OR PY_CODEPAYS = @PY_CODEPAYS ORDER BY VL_LIBELLE",
                new object[] { "@PY_CODEPAYS" }, new object[] { PY_CODEPAYS });
        }

        //------------------------------------------------------------------------------
        //Points de vente de l'agence
        //------------------------------------------------------------------------------
        public DataSet pvgChargerDansDataSetPourComboPointVente(clsDonnee clsDonnee, string AG_CODEAGENCE)
        {
            // Returned as a raw DataSet, so an agency without points of sale gives an empty table
            // rather than an error element.
            return clsDonnee.pvgExecuterRequeteDataSet("SELECT PV_CODEPOINTVENTE, PV_RAISONSOCIAL FROM POINTVENTE WHERE AG_CODEAGENCE = @AG_CODEAGENCE ORDER BY PV_RAISONSOCIAL",
                new object[] { "@AG_CODEAGENCE" }, new object[] { AG_CODEAGENCE });
        }

        //------------------------------------------------------------------------------
        //Valeurs de la liste de parametres de l'agence; chaque autre critere s'applique s'il est donne
        //------------------------------------------------------------------------------
        public List<clsMicparametrelistevaleurtontine> pvgParametrelistevaleur(clsDonnee clsDonnee, string AG_CODEAGENCE, string CODE, string SX_CODESEXE, string PL_CODEPARAMETRELISTE, string VP_MONTANT, string VP_TYPEPARAMETRE, string VP_DETAIL)
        {
            // The language is "", which matches a message stored under that code or else falls
            // back to the FR text of WSB0001. The agency is required. Each other criterion applies
            // only when it is not null or empty. CODE filters VP_CODE, and the amount text is cast
            // to REAL, so "500" matches a stored 500.0.
            return pvpListe<clsMicparametrelistevaleurtontine>(clsDonnee, "",
                "SELECT AG_CODEAGENCE, PL_CODEPARAMETRELISTE, VP_CODE, VP_LIBELLE, SX_CODESEXE, VP_MONTANT, VP_TYPEPARAMETRE, VP_DETAIL, VP_VALEUR FROM PARAMETRELISTEVALEUR " +
                "WHERE AG_CODEAGENCE = @AG_CODEAGENCE AND (IFNULL(@VP_CODE, '') = '' OR VP_CODE = @VP_CODE) AND (IFNULL(@SX_CODESEXE, '') = '' OR SX_CODESEXE = @SX_CODESEXE) " +
                "AND (IFNULL(@PL_CODEPARAMETRELISTE, '') = '' OR PL_CODEPARAMETRELISTE = @PL_CODEPARAMETRELISTE) AND (IFNULL(@VP_MONTANT, '') = '' OR VP_MONTANT = CAST(@VP_MONTANT AS REAL)) " +
                "AND (IFNULL(@VP_TYPEPARAMETRE, '') = '' OR VP_TYPEPARAMETRE = @VP_TYPEPARAMETRE) AND (IFNULL(@VP_DETAIL, '') = '' OR VP_DETAIL = @VP_DETAIL) ORDER BY PL_CODEPARAMETRELISTE, VP_CODE",
                new object[] { "@AG_CODEAGENCE", "@VP_CODE", "@SX_CODESEXE", "@PL_CODEPARAMETRELISTE", "@VP_MONTANT", "@VP_TYPEPARAMETRE", "@VP_DETAIL" },
                new object[] { AG_CODEAGENCE, CODE, SX_CODESEXE, PL_CODEPARAMETRELISTE, VP_MONTANT, VP_TYPEPARAMETRE, VP_DETAIL });
        }
        #endregion
    }
}
