/*
 * Creates savers (EPARGNANTJOURNALIER rows), each with a matching MICCLIENT client and MICCOMPTE
 * account, and then maintains their photo and signature, their commercial and their active status.
 * Creation takes the saver code from the agency's next MICCLIENT client code and derives the id
 * and account code from it. It returns a result object that carries the agency mail settings and
 * the welcome message text, which the caller sends. Photo rows are written with INSERT OR REPLACE
 * and read back either as a list of ids or as one object. The transfer and activation methods
 * return localized error items through pvpErreur before any update when a check fails.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using TontineMobile.BOJ;
using TontineMobile.WSTOOLS;

namespace TontineMobile.WSBLL
{
    /// <summary>
    /// Regles de gestion des epargnants journaliers : creation, photo et signature
    /// </summary>
    public partial class clsTontinewebWSBLL
    {
        #region Outils
        //------------------------------------------------------------------------------
        //Date jj/mm/aaaa de la culture courante en aaaa-mm-jj; la chaine telle quelle si ce n'est pas une date
        //------------------------------------------------------------------------------
        private static string pvpDateIso(string vppDate)
        {
            // TryParse with the current culture accepts any date form that culture recognises, not
            // only jj/mm/aaaa, and the output format drops any time part.
            DateTime vlpDate;
            // Under a French culture, "05/03/1990" becomes "1990-03-05". A value that does not
            // parse, including empty or null, is returned unchanged and reaches the database as
            // given.
            return DateTime.TryParse(vppDate, CultureInfo.CurrentCulture, DateTimeStyles.None, out vlpDate) ? vlpDate.ToString("yyyy-MM-dd") : vppDate;
        }
        #endregion

        #region Creation d'un epargnant
        //------------------------------------------------------------------------------
        //Nouvel epargnant de l'agence (code client suivant sur 8 chiffres, identifiant agence + code), client de meme identifiant
        //et son compte d'epargne; message de bienvenue (SMS et e-mail) et messagerie de l'agence
        //------------------------------------------------------------------------------
        public List<clsMiccomptewebmotpasseoublie> pvgCreationClientTontine(clsDonnee clsDonnee, string LG_CODELANGUE, string AG_CODEAGENCE, string OP_CODEOPERATEUR, string CO_CODECOMMUNE, string EJ_ADRESSEGEOGRAPHIQUE,
            string PY_CODEPAYSNATIONALITE, string SM_CODESITUATIONMATRIMONIALE, string PF_CODEPROFESSION, string PI_CODEPIECE, string EJ_BOITEPOSTALE, string EJ_NOMEPARGNANTJOURNALIER, string EJ_PRENOMEPARGNANTJOURNALIER,
            string DATEJOURNEE, string EJ_DATENAISSANCE, string EJ_LIEUNAISSANCE, string EJ_TELEPHONE, string EJ_FAX, string EJ_EMAIL, string EJ_SITEWEB, string EJ_NUMPIECE, string EJ_DATEEXPIRATIONPIECE,
            string EJ_REGIMEMATRIMONIALE, string EJ_NBENFANT, string CM_IDCOMMERCIAL, string MI_VALEUR, string EJ_LONGITUDELATIITUDE, string TYPEOPERATION)
        {
            // The saver code is the agency's next number in MICCLIENT.CL_CODECLIENT, so savers and
            // other clients of the agency share one sequence. For example, a highest client code
            // of 41 gives 42, padded to "00000042".
            string EJ_CODEEPARGNANTJOURNALIER = pvpCodeSuivant(clsDonnee, "MICCLIENT", "CL_CODECLIENT", AG_CODEAGENCE).ToString("00000000");
            // The id is the agency code followed by the padded code: agency "01" and code
            // "00000042" give "0100000042". The same value becomes the MICCLIENT id below.
            string EJ_IDEPARGNANTJOURNALIER = AG_CODEAGENCE + EJ_CODEEPARGNANTJOURNALIER;
            // The savings account code is the fixed prefix "251" followed by the id, e.g.
            // "2510100000042". It is stored on the saver and on MICCOMPTE, and it is returned to
            // the caller.
            string CO_CODECOMPTE = "251" + EJ_IDEPARGNANTJOURNALIER;
            // This is "" when the operator is not found or has no point of sale.
            string PV_CODEPOINTVENTE = pvpPointVenteOperateur(clsDonnee, OP_CODEOPERATEUR);

            // The saver row is inserted first, with names and values in the same order. Dates go
            // through pvpDateIso, and EJ_DATECREATION comes from DATEJOURNEE, not the clock. An
            // empty EJ_NBENFANT or MI_VALEUR becomes null; otherwise int.Parse or double.Parse
            // (current culture) runs while the array is built and throws on non-numeric text
            // before anything is sent.
            clsDonnee.pvgExecuterRequete(
                "INSERT INTO EPARGNANTJOURNALIER (EJ_IDEPARGNANTJOURNALIER, AG_CODEAGENCE, EJ_CODEEPARGNANTJOURNALIER, PV_CODEPOINTVENTE, OP_CODEOPERATEUR, CM_IDCOMMERCIAL, CO_CODECOMPTE, CO_CODECOMMUNE, " +
                "EJ_ADRESSEGEOGRAPHIQUE, PY_CODEPAYSNATIONALITE, SM_CODESITUATIONMATRIMONIALE, PF_CODEPROFESSION, PI_CODEPIECE, EJ_BOITEPOSTALE, EJ_NOMEPARGNANTJOURNALIER, EJ_PRENOMEPARGNANTJOURNALIER, " +
                "EJ_DATENAISSANCE, EJ_LIEUNAISSANCE, EJ_TELEPHONE, EJ_FAX, EJ_EMAIL, EJ_SITEWEB, EJ_NUMPIECE, EJ_DATEEXPIRATIONPIECE, EJ_REGIMEMATRIMONIALE, EJ_NBENFANT, MI_VALEUR, EJ_LONGITUDELATIITUDE, EJ_DATECREATION) " +
                "VALUES (@EJ_IDEPARGNANTJOURNALIER, @AG_CODEAGENCE, @EJ_CODEEPARGNANTJOURNALIER, @PV_CODEPOINTVENTE, @OP_CODEOPERATEUR, @CM_IDCOMMERCIAL, @CO_CODECOMPTE, @CO_CODECOMMUNE, " +
                "@EJ_ADRESSEGEOGRAPHIQUE, @PY_CODEPAYSNATIONALITE, @SM_CODESITUATIONMATRIMONIALE, @PF_CODEPROFESSION, @PI_CODEPIECE, @EJ_BOITEPOSTALE, @EJ_NOMEPARGNANTJOURNALIER, @EJ_PRENOMEPARGNANTJOURNALIER, " +
                "@EJ_DATENAISSANCE, @EJ_LIEUNAISSANCE, @EJ_TELEPHONE, @EJ_FAX, @EJ_EMAIL, @EJ_SITEWEB, @EJ_NUMPIECE, @EJ_DATEEXPIRATIONPIECE, @EJ_REGIMEMATRIMONIALE, @EJ_NBENFANT, @MI_VALEUR, @EJ_LONGITUDELATIITUDE, @EJ_DATECREATION)",
                new object[] { "@EJ_IDEPARGNANTJOURNALIER", "@AG_CODEAGENCE", "@EJ_CODEEPARGNANTJOURNALIER", "@PV_CODEPOINTVENTE", "@OP_CODEOPERATEUR", "@CM_IDCOMMERCIAL", "@CO_CODECOMPTE", "@CO_CODECOMMUNE",
                    "@EJ_ADRESSEGEOGRAPHIQUE", "@PY_CODEPAYSNATIONALITE", "@SM_CODESITUATIONMATRIMONIALE", "@PF_CODEPROFESSION", "@PI_CODEPIECE", "@EJ_BOITEPOSTALE", "@EJ_NOMEPARGNANTJOURNALIER", "@EJ_PRENOMEPARGNANTJOURNALIER",
                    "@EJ_DATENAISSANCE", "@EJ_LIEUNAISSANCE", "@EJ_TELEPHONE", "@EJ_FAX", "@EJ_EMAIL", "@EJ_SITEWEB", "@EJ_NUMPIECE", "@EJ_DATEEXPIRATIONPIECE", "@EJ_REGIMEMATRIMONIALE", "@EJ_NBENFANT", "@MI_VALEUR", "@EJ_LONGITUDELATIITUDE", "@EJ_DATECREATION" },
                new object[] { EJ_IDEPARGNANTJOURNALIER, AG_CODEAGENCE, EJ_CODEEPARGNANTJOURNALIER, PV_CODEPOINTVENTE, OP_CODEOPERATEUR, CM_IDCOMMERCIAL, CO_CODECOMPTE, CO_CODECOMMUNE,
                    EJ_ADRESSEGEOGRAPHIQUE, PY_CODEPAYSNATIONALITE, SM_CODESITUATIONMATRIMONIALE, PF_CODEPROFESSION, PI_CODEPIECE, EJ_BOITEPOSTALE, EJ_NOMEPARGNANTJOURNALIER, EJ_PRENOMEPARGNANTJOURNALIER,
                    pvpDateIso(EJ_DATENAISSANCE), EJ_LIEUNAISSANCE, EJ_TELEPHONE, EJ_FAX, EJ_EMAIL, EJ_SITEWEB, EJ_NUMPIECE, pvpDateIso(EJ_DATEEXPIRATIONPIECE), EJ_REGIMEMATRIMONIALE, string.IsNullOrEmpty(EJ_NBENFANT) ? (object)null : int.Parse(EJ_NBENFANT),
                    string.IsNullOrEmpty(MI_VALEUR) ? (object)null : double.Parse(MI_VALEUR), EJ_LONGITUDELATIITUDE, pvpDateIso(DATEJOURNEE) });
            // One batch inserts the client, with the same id and code as the saver and
            // CL_TYPECLIENT fixed to '02', and then the account linking CO_CODECOMPTE to that
            // client. Both statements reuse the saver's parameter names, so only @CO_CODECOMPTE is
            // added.
            clsDonnee.pvgExecuterRequete(
                "INSERT INTO MICCLIENT (CL_IDCLIENT, AG_CODEAGENCE, CL_CODECLIENT, CL_NOMCLIENT, CL_PRENOMSCLIENT, CL_TELEPHONE, CL_EMAIL, OP_CODEOPERATEUR, CL_TYPECLIENT) " +
                "VALUES (@EJ_IDEPARGNANTJOURNALIER, @AG_CODEAGENCE, @EJ_CODEEPARGNANTJOURNALIER, @EJ_NOMEPARGNANTJOURNALIER, @EJ_PRENOMEPARGNANTJOURNALIER, @EJ_TELEPHONE, @EJ_EMAIL, @OP_CODEOPERATEUR, '02'); " +
                "INSERT INTO MICCOMPTE (CO_CODECOMPTE, AG_CODEAGENCE, CL_IDCLIENT) VALUES (@CO_CODECOMPTE, @AG_CODEAGENCE, @EJ_IDEPARGNANTJOURNALIER)",
                new object[] { "@EJ_IDEPARGNANTJOURNALIER", "@AG_CODEAGENCE", "@EJ_CODEEPARGNANTJOURNALIER", "@EJ_NOMEPARGNANTJOURNALIER", "@EJ_PRENOMEPARGNANTJOURNALIER", "@EJ_TELEPHONE", "@EJ_EMAIL", "@OP_CODEOPERATEUR", "@CO_CODECOMPTE" },
                new object[] { EJ_IDEPARGNANTJOURNALIER, AG_CODEAGENCE, EJ_CODEEPARGNANTJOURNALIER, EJ_NOMEPARGNANTJOURNALIER, EJ_PRENOMEPARGNANTJOURNALIER, EJ_TELEPHONE, EJ_EMAIL, OP_CODEOPERATEUR, CO_CODECOMPTE });

            // SL_LIBELLE1 and SL_LIBELLE2 return the new saver code and account code. RP_DATE
            // keeps DATEJOURNEE as received, not in ISO form.
            clsMiccomptewebmotpasseoublie clsMiccomptewebmotpasseoublie = new clsMiccomptewebmotpasseoublie
            {
                AG_CODEAGENCE = AG_CODEAGENCE, PV_CODEPOINTVENTE = PV_CODEPOINTVENTE, CO_CODECOMPTE = CO_CODECOMPTE, OB_NOMOBJET = "", OP_CODEOPERATEUR = OP_CODEOPERATEUR,
                CL_IDCLIENT = EJ_IDEPARGNANTJOURNALIER, RP_DATE = DATEJOURNEE, SL_LIBELLE1 = EJ_CODEEPARGNANTJOURNALIER, SL_LIBELLE2 = CO_CODECOMPTE
            };
            // Element 0 is the agency e-mail and element 1 its password; both are "" when the
            // agency is not found.
            string[] vlpMessagerie = pvpMessagerieAgence(clsDonnee, AG_CODEAGENCE);
            clsMiccomptewebmotpasseoublie.AG_EMAIL = vlpMessagerie[0];
            clsMiccomptewebmotpasseoublie.AG_EMAILMOTDEPASSE = vlpMessagerie[1];
            // The CREATIONCLIENT template is filled with the full name, the code and the account.
            // Trim removes the separating space when one of the names is empty. Element 0 is the
            // message body and element 1 the e-mail subject.
            string[] vlpTexte = pvpTexteModeleSms(clsDonnee, LG_CODELANGUE, "CREATIONCLIENT", (EJ_NOMEPARGNANTJOURNALIER + " " + EJ_PRENOMEPARGNANTJOURNALIER).Trim(), EJ_CODEEPARGNANTJOURNALIER, CO_CODECOMPTE);
            clsMiccomptewebmotpasseoublie.SL_MESSAGECLIENT = vlpTexte[0];
            clsMiccomptewebmotpasseoublie.SL_MESSAGEOBJET = vlpTexte[1];
            // The success text is looked up with code WSB0010 and sub-code "01" in the caller's
            // language, and pvpResultat stores it with result "TRUE".
            pvpResultat(clsMiccomptewebmotpasseoublie, "WSB0010", "TRUE", pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "WSB0010", "01")[0].SL_MESSAGE);
            // When the method returns, the list holds exactly one item; no error item is built
            // here.
            return new List<clsMiccomptewebmotpasseoublie> { clsMiccomptewebmotpasseoublie };
        }
        #endregion

        #region Photo et signature
        //------------------------------------------------------------------------------
        //Enregistre (ou remplace) la photo et la signature de l'epargnant; rend l'identifiant de l'epargnant
        //------------------------------------------------------------------------------
        public string pvgAjouterPhotoEpargnant(clsDonnee clsDonnee, clsTontineEpargnantJournalierphoto clsTontineEpargnantJournalierphoto, clsObjetEnvoi clsObjetEnvoi)
        {
            // If the table's unique key covers agency and saver, a second save replaces photo,
            // signature, operator and entry time rather than adding a row. EJ_DATESAISIE is the
            // server's local clock.
            clsDonnee.pvgExecuterRequete(
                "INSERT OR REPLACE INTO EPARGNANTJOURNALIERPHOTO (AG_CODEAGENCE, EJ_IDEPARGNANTJOURNALIER, EJ_PHOTO, EJ_SIGNATURE, OP_CODEOPERATEUR, EJ_DATESAISIE) " +
                "VALUES (@AG_CODEAGENCE, @EJ_IDEPARGNANTJOURNALIER, @EJ_PHOTO, @EJ_SIGNATURE, @OP_CODEOPERATEUR, @EJ_DATESAISIE)",
                new object[] { "@AG_CODEAGENCE", "@EJ_IDEPARGNANTJOURNALIER", "@EJ_PHOTO", "@EJ_SIGNATURE", "@OP_CODEOPERATEUR", "@EJ_DATESAISIE" },
                new object[] { clsTontineEpargnantJournalierphoto.AG_CODEAGENCE, clsTontineEpargnantJournalierphoto.EJ_IDEPARGNANTJOURNALIER, clsTontineEpargnantJournalierphoto.EJ_PHOTO,
                    clsTontineEpargnantJournalierphoto.EJ_SIGNATURE, clsTontineEpargnantJournalierphoto.OP_CODEOPERATEUR, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") });
            // The method returns the id it was given; nothing is read back from the database.
            return clsTontineEpargnantJournalierphoto.EJ_IDEPARGNANTJOURNALIER;
        }

        //------------------------------------------------------------------------------
        //Epargnants qui ont une photo ou une signature : OE_PARAM = { }
        //------------------------------------------------------------------------------
        public DataSet pvgPHOTOClientTontine(clsDonnee clsDonnee, clsObjetEnvoi clsObjetEnvoi)
        {
            // Only identifiers are listed, not the images. A saver is included when either image
            // column is non-null, and a missing operator shows as ''. No parameters are bound, so
            // OE_PARAM is not read.
            return clsDonnee.pvgExecuterRequeteDataSet("SELECT AG_CODEAGENCE, EJ_IDEPARGNANTJOURNALIER, IFNULL(OP_CODEOPERATEUR, '') AS OP_CODEOPERATEUR FROM EPARGNANTJOURNALIERPHOTO " +
                "WHERE EJ_PHOTO IS NOT NULL OR EJ_SIGNATURE IS NOT NULL ORDER BY AG_CODEAGENCE, EJ_IDEPARGNANTJOURNALIER", null, null);
        }

        //------------------------------------------------------------------------------
        //Photo et signature de l'epargnant (vides s'il n'en a pas) : OE_PARAM = { AG_CODEAGENCE, EJ_IDEPARGNANTJOURNALIER }
        //------------------------------------------------------------------------------
        public clsTontineEpargnantJournalierphoto pvgTableLabelPHOTOClientTontine(clsDonnee clsDonnee, clsObjetEnvoi clsObjetEnvoi)
        {
            // The OE_PARAM values bind by position to @AG_CODEAGENCE and then
            // @EJ_IDEPARGNANTJOURNALIER, so their order must match.
            DataTable vlpTable = clsDonnee.pvgExecuterRequeteDataSet(
                "SELECT AG_CODEAGENCE, EJ_IDEPARGNANTJOURNALIER, EJ_PHOTO, EJ_SIGNATURE, OP_CODEOPERATEUR FROM EPARGNANTJOURNALIERPHOTO WHERE AG_CODEAGENCE = @AG_CODEAGENCE AND EJ_IDEPARGNANTJOURNALIER = @EJ_IDEPARGNANTJOURNALIER",
                new object[] { "@AG_CODEAGENCE", "@EJ_IDEPARGNANTJOURNALIER" }, clsObjetEnvoi.OE_PARAM).Tables[0];
            // No row gives a new object whose fields keep their defaults; otherwise only the first
            // row is mapped.
            return vlpTable.Rows.Count == 0 ? new clsTontineEpargnantJournalierphoto() : pvpLigneVersObjet<clsTontineEpargnantJournalierphoto>(vlpTable.Rows[0]);
        }
        #endregion

        #region Portefeuille et etat de l'epargnant
        //------------------------------------------------------------------------------
        //L'epargnant (et ses cartes) passe du portefeuille du commercial initial a celui du commercial final
        //------------------------------------------------------------------------------
        public List<clsMiccomptewebResultat> pvgTransfertPortefeuilleClientTontine(clsDonnee clsDonnee, string LG_CODELANGUE, string AG_CODEAGENCE, string CM_IDCOMMERCIALINITIAL, string CM_IDCOMMERCIALFINAL,
            string EJ_IDEPARGNANTJOURNALIER, string OP_CODEOPERATEUR, string DATEJOURNEE, string TYPEOPERATION)
        {
            // The same four names and values serve the check and both updates; the SELECT binds
            // all four although it reads only the first two.
            object[] vlpNomParametre = { "@AG_CODEAGENCE", "@EJ_IDEPARGNANTJOURNALIER", "@CM_IDCOMMERCIALINITIAL", "@CM_IDCOMMERCIALFINAL" };
            object[] vlpValeurParametre = { AG_CODEAGENCE, EJ_IDEPARGNANTJOURNALIER, CM_IDCOMMERCIALINITIAL, CM_IDCOMMERCIALFINAL };
            // This is checked before any read: moving a saver to the commercial it already has
            // returns WSB0019.
            if (CM_IDCOMMERCIALINITIAL == CM_IDCOMMERCIALFINAL)
                return new List<clsMiccomptewebResultat> { pvpErreur<clsMiccomptewebResultat>(clsDonnee, LG_CODELANGUE, "WSB0019") };
            // IFNULL turns a missing commercial into '', so such a saver can be moved only when
            // CM_IDCOMMERCIALINITIAL is ''.
            object CM_IDCOMMERCIAL = clsDonnee.pvgExecuterRequeteScalaire("SELECT IFNULL(CM_IDCOMMERCIAL, '') FROM EPARGNANTJOURNALIER WHERE AG_CODEAGENCE = @AG_CODEAGENCE AND EJ_IDEPARGNANTJOURNALIER = @EJ_IDEPARGNANTJOURNALIER",
                vlpNomParametre, vlpValeurParametre);
            // A null result is taken to mean the saver is not in the agency, and WSB0018 is
            // returned.
            if (CM_IDCOMMERCIAL == null)
                return new List<clsMiccomptewebResultat> { pvpErreur<clsMiccomptewebResultat>(clsDonnee, LG_CODELANGUE, "WSB0018") };
            // The given initial commercial must be the current one; otherwise WSB0020 is returned
            // and nothing changes.
            if (CM_IDCOMMERCIAL.ToString() != CM_IDCOMMERCIALINITIAL)
                return new List<clsMiccomptewebResultat> { pvpErreur<clsMiccomptewebResultat>(clsDonnee, LG_CODELANGUE, "WSB0020") };

            // The saver is reassigned first, then every card of that saver in the agency, whatever
            // commercial each card had.
            clsDonnee.pvgExecuterRequete("UPDATE EPARGNANTJOURNALIER SET CM_IDCOMMERCIAL = @CM_IDCOMMERCIALFINAL WHERE AG_CODEAGENCE = @AG_CODEAGENCE AND EJ_IDEPARGNANTJOURNALIER = @EJ_IDEPARGNANTJOURNALIER",
                vlpNomParametre, vlpValeurParametre);
            clsDonnee.pvgExecuterRequete("UPDATE TONTINECARTE SET CM_IDCOMMERCIAL = @CM_IDCOMMERCIALFINAL WHERE AG_CODEAGENCE = @AG_CODEAGENCE AND EJ_IDEPARGNANTJOURNALIER = @EJ_IDEPARGNANTJOURNALIER",
                vlpNomParametre, vlpValeurParametre);
            // Success is reported with WSB0010 and "TRUE" even when the saver has no cards.
            return new List<clsMiccomptewebResultat> { pvpMessage<clsMiccomptewebResultat>(clsDonnee, LG_CODELANGUE, "WSB0010", "TRUE") };
        }

        //------------------------------------------------------------------------------
        //TYPEOPERATION "01" : activation de l'epargnant, "02" : desactivation
        //------------------------------------------------------------------------------
        public List<clsMiccomptewebResultat> pvgActivationDesactivationClientTontine(clsDonnee clsDonnee, string LG_CODELANGUE, string AG_CODEAGENCE, string EJ_IDEPARGNANTJOURNALIER, string OP_CODEOPERATEUR, string DATEJOURNEE, string TYPEOPERATION)
        {
            // Only "01" and "02" are accepted; any other value, including null, returns MSB0034
            // without touching the database.
            if (TYPEOPERATION != "01" && TYPEOPERATION != "02")
                return new List<clsMiccomptewebResultat> { pvpErreur<clsMiccomptewebResultat>(clsDonnee, LG_CODELANGUE, "MSB0034") };
            // EJ_STATUT becomes "A" for "01" and "D" for "02". The returned row count shows
            // whether the saver was found.
            int vlpNombre = clsDonnee.pvgExecuterRequete("UPDATE EPARGNANTJOURNALIER SET EJ_STATUT = @EJ_STATUT WHERE AG_CODEAGENCE = @AG_CODEAGENCE AND EJ_IDEPARGNANTJOURNALIER = @EJ_IDEPARGNANTJOURNALIER",
                new object[] { "@EJ_STATUT", "@AG_CODEAGENCE", "@EJ_IDEPARGNANTJOURNALIER" }, new object[] { TYPEOPERATION == "01" ? "A" : "D", AG_CODEAGENCE, EJ_IDEPARGNANTJOURNALIER });
            // Zero updated rows means no saver with that id exists in the agency, so WSB0018 is
            // returned.
            if (vlpNombre == 0)
                return new List<clsMiccomptewebResultat> { pvpErreur<clsMiccomptewebResultat>(clsDonnee, LG_CODELANGUE, "WSB0018") };
            return new List<clsMiccomptewebResultat> { pvpMessage<clsMiccomptewebResultat>(clsDonnee, LG_CODELANGUE, "WSB0010", "TRUE") };
        }
        #endregion
    }
}
