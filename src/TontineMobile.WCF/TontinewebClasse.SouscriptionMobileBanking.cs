/*
 * Handles a mobile-banking subscription request arriving through the WCF service: it validates
 * most inputs, confirms the agency's working day, checks the device licence and the request token,
 * looks up the saver's account, and records the subscription through clsTontinewebWSBLL. The
 * settings OE_D and OE_X are copied into the shared clsDonnee before any data-layer call. Each
 * rejection before the try block returns a single clsResultat without starting a transaction.
 * Inside the try block a transaction is started, and the finally block ends it based on the first
 * element of ListeReponse. For type "01" subscriptions that succeed, the agency's CinetPay
 * credentials are used to get a token and register the subscriber as a contact, and a failure
 * there turns the response into FALSE.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using WEB.WSTOOLS.clsDate;
using TontineMobile.BOJ;
using TontineMobile.WSTOOLS;
using TontineMobile.WSBLL;

using System.Data.SqlClient;
using System.Data;
using System.Net.Http;
using Newtonsoft.Json;
using System.Configuration;






namespace TontineMobile.WCF
{
    // REMARQUE : vous pouvez utiliser la commande Renommer du menu Refactoriser pour changer le nom de classe "TontinewebClasse" dans le code, le fichier svc et le fichier de configuration.
    // REMARQUE : pour lancer le client de test WCF afin de tester ce service, sélectionnez TontinewebClasse.svc ou TontinewebClasse.svc.cs dans l'Explorateur de solutions et démarrez le débogage.
    public partial class TontinewebClasse : ITontinewebClasse
    {
        #region Declaration Variables


        #endregion


        #region Souscription

        // Mobile banking souscription
        public clsResultat pvgSouscriptionMobileBanking(
                string LG_CODELANGUE,
                string AG_CODEAGENCE,
                string SO_CODESOUSCRIPTION,
                string PY_CODEPAYS,
                string SO_TELEPHONE,
                string DATEJOURNEE,
                string SO_EMAIL,
                string SO_LIEURESIDENCE,
                string TYPEOPERATION,
                string TK_TOKEN,
                string EJ_IDEPARGNANTJOURNALIER,
                string SL_LOGIN,
                string SL_MOTDEPASSE,
                string SL_CLESESSION,
                string SL_VERSIONAPK,
                string OS_MACADRESSE
            )
        {

            // Both settings are read from the application configuration on each call and copied
            // into clsDonnee, which every data-layer call below receives as its first argument;
            // they must be set before the first pvgMobileSystemeException call.
            clsObjetEnvoi clsObjetEnvoi = new clsObjetEnvoi();
            clsObjetEnvoi.OE_D = System.Configuration.ConfigurationManager.AppSettings["OE_D"];
            clsObjetEnvoi.OE_X = System.Configuration.ConfigurationManager.AppSettings["OE_X"];
            clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
            clsDonnee.vogUtilisateur = clsObjetEnvoi.OE_X;

            // clsObjetRetour is used here only for the value the finally block reads when ending
            // the transaction.
            clsObjetRetour clsObjetRetour = new clsObjetRetour();
            // Every exit of the method returns element 0 of this list, so each path must put its
            // result at the head of ListeReponse.
            List<clsResultat> ListeReponse = new List<clsResultat>();
            // A single clsReponse object is reused by every failure path; each path overwrites its
            // three fields before adding it.
            clsResultat clsReponse = new clsResultat();
            // Receives catalogue messages from pvgMobileSystemeException and the licence result;
            // element 0 holds the code, status and text copied into clsReponse.
            List<clsMiccomptewebResultat> ListeDonnee = new List<clsMiccomptewebResultat>();

            clsJourneetravailWSBLL pcls_journeeTravailWSBLL;

            // The checks run in a fixed order and the first failing one wins, so a request missing
            // both the APK version and the language gets MSB0001. Each failure looks up a message
            // by code and language through pvgMobileSystemeException and copies its first element,
            // which relies on that call returning at least one element.
            if (string.IsNullOrEmpty(SL_VERSIONAPK))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                ListeDonnee = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0001", "01");
                clsReponse.SL_CODEMESSAGE = ListeDonnee[0].SL_CODEMESSAGE;
                clsReponse.SL_RESULTAT = ListeDonnee[0].SL_RESULTAT;
                clsReponse.SL_MESSAGE = ListeDonnee[0].SL_MESSAGE;
                ListeReponse.Add(clsReponse);
                return ListeReponse[0];
            }

            // The empty language is still passed to the message lookup, so the language of this
            // message is decided inside pvgMobileSystemeException.
            if (string.IsNullOrEmpty(LG_CODELANGUE))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                ListeDonnee = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0255", "01");
                clsReponse.SL_CODEMESSAGE = ListeDonnee[0].SL_CODEMESSAGE;
                clsReponse.SL_RESULTAT = ListeDonnee[0].SL_RESULTAT;
                clsReponse.SL_MESSAGE = ListeDonnee[0].SL_MESSAGE;
                ListeReponse.Add(clsReponse);
                return ListeReponse[0];
            }

            // The device address is required because the licence check inside the try block is
            // keyed on it.
            if (string.IsNullOrEmpty(OS_MACADRESSE))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                ListeDonnee = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0241", "01");
                clsReponse.SL_CODEMESSAGE = ListeDonnee[0].SL_CODEMESSAGE;
                clsReponse.SL_RESULTAT = ListeDonnee[0].SL_RESULTAT;
                clsReponse.SL_MESSAGE = ListeDonnee[0].SL_MESSAGE;
                ListeReponse.Add(clsReponse);
                return ListeReponse[0];
            }

            // Unlike the other catalogue checks, the message text here is replaced by a fixed
            // French sentence, while the code and status still come from the lookup.
            if (string.IsNullOrEmpty(AG_CODEAGENCE))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                ListeDonnee = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0074", "01");
                clsReponse.SL_CODEMESSAGE = ListeDonnee[0].SL_CODEMESSAGE;
                clsReponse.SL_RESULTAT = ListeDonnee[0].SL_RESULTAT;
                clsReponse.SL_MESSAGE = "L'agence est obligatoire !!!";
                ListeReponse.Add(clsReponse);
                return ListeReponse[0];
            }

            // The date is checked twice: first for presence, then for a format accepted by
            // ClasseDate.pvgTestSiDate1.
            if (string.IsNullOrEmpty(DATEJOURNEE))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                ListeDonnee = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0014", "01");
                clsReponse.SL_CODEMESSAGE = ListeDonnee[0].SL_CODEMESSAGE;
                clsReponse.SL_RESULTAT = ListeDonnee[0].SL_RESULTAT;
                clsReponse.SL_MESSAGE = ListeDonnee[0].SL_MESSAGE;
                ListeReponse.Add(clsReponse);
                return ListeReponse[0];
            }

            if (!ClasseDate.pvgTestSiDate1(DATEJOURNEE))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                ListeDonnee = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0015", "01");
                clsReponse.SL_CODEMESSAGE = ListeDonnee[0].SL_CODEMESSAGE;
                clsReponse.SL_RESULTAT = ListeDonnee[0].SL_RESULTAT;
                clsReponse.SL_MESSAGE = ListeDonnee[0].SL_MESSAGE;
                ListeReponse.Add(clsReponse);
                return ListeReponse[0];
            }


            // The agency and parsed date are placed on clsObjetEnvoi for the count query;
            // DateTime.Parse follows the server's current culture, so the string accepted by
            // pvgTestSiDate1 is read under that culture.
            pcls_journeeTravailWSBLL = new clsJourneetravailWSBLL();
            clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
            clsObjetEnvoi.OE_A = AG_CODEAGENCE;
            clsObjetEnvoi.OE_J = DateTime.Parse(DATEJOURNEE);
            // The count comes back as a string: "0" means no working-day row matched this agency
            // and date, and the request is refused with GNE0076.
            if (pcls_journeeTravailWSBLL.pvgValeurScalaireRequeteCount2(clsDonnee, clsObjetEnvoi) == "0")
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                ListeDonnee = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "GNE0076", "01");
                clsReponse.SL_CODEMESSAGE = ListeDonnee[0].SL_CODEMESSAGE;
                clsReponse.SL_RESULTAT = ListeDonnee[0].SL_RESULTAT;
                clsReponse.SL_MESSAGE = ListeDonnee[0].SL_MESSAGE;
                ListeReponse.Add(clsReponse);
                return ListeReponse[0];
            }

            // The phone number must be present and, in the three checks that follow, free of
            // spaces, hyphens and slashes.
            if (string.IsNullOrEmpty(SO_TELEPHONE))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                ListeDonnee = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0010", "01");
                clsReponse.SL_CODEMESSAGE = ListeDonnee[0].SL_CODEMESSAGE;
                clsReponse.SL_RESULTAT = ListeDonnee[0].SL_RESULTAT;
                clsReponse.SL_MESSAGE = ListeDonnee[0].SL_MESSAGE;
                ListeReponse.Add(clsReponse);
                return ListeReponse[0];
            }

            // Removing a character and comparing detects its presence: "07 08" becomes "0708",
            // which differs from the input, so MSB0011 is returned.
            if (SO_TELEPHONE.Replace(" ", "") != SO_TELEPHONE)
            {

                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                ListeDonnee = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0011", "01");
                clsReponse.SL_CODEMESSAGE = ListeDonnee[0].SL_CODEMESSAGE;
                clsReponse.SL_RESULTAT = ListeDonnee[0].SL_RESULTAT;
                clsReponse.SL_MESSAGE = ListeDonnee[0].SL_MESSAGE;
                ListeReponse.Add(clsReponse);
                return ListeReponse[0];
            }

            if (SO_TELEPHONE.Replace("-", "") != SO_TELEPHONE)
            {

                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                ListeDonnee = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0012", "01");
                clsReponse.SL_CODEMESSAGE = ListeDonnee[0].SL_CODEMESSAGE;
                clsReponse.SL_RESULTAT = ListeDonnee[0].SL_RESULTAT;
                clsReponse.SL_MESSAGE = ListeDonnee[0].SL_MESSAGE;
                ListeReponse.Add(clsReponse);
                return ListeReponse[0];
            }

            // Slashes share the hyphen's message code MSB0012.
            if (SO_TELEPHONE.Replace("/", "") != SO_TELEPHONE)
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                ListeDonnee = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0012", "01");
                clsReponse.SL_CODEMESSAGE = ListeDonnee[0].SL_CODEMESSAGE;
                clsReponse.SL_RESULTAT = ListeDonnee[0].SL_RESULTAT;
                clsReponse.SL_MESSAGE = ListeDonnee[0].SL_MESSAGE;
                ListeReponse.Add(clsReponse);
                return ListeReponse[0];
            }

            // Only "01" and "02" pass; any other value, including null or empty, gets a fixed
            // French message with code "00" instead of a catalogue lookup.
            if ((TYPEOPERATION != "01") && (TYPEOPERATION != "02"))
            {
                clsReponse.SL_RESULTAT = "FALSE";
                clsReponse.SL_MESSAGE = "Le type opération n'est pas correct !!!";
                clsReponse.SL_CODEMESSAGE = "00";
                ListeReponse.Add(clsReponse);
                return ListeReponse[0];
            }

            // The e-mail is required unless the type is "02", which after the previous check means
            // it is required for "01" only; the CinetPay registration later uses it for "01"
            // subscriptions.
            if ((string.IsNullOrEmpty(SO_EMAIL)) && (TYPEOPERATION != "02"))
            {

                clsReponse.SL_RESULTAT = "FALSE";
                clsReponse.SL_MESSAGE = "L'E-mail est obligatoire !!!";
                clsReponse.SL_CODEMESSAGE = "00";
                ListeReponse.Add(clsReponse);
                return ListeReponse[0];
            }

            // The country code is required only for type "01".
            if ((string.IsNullOrEmpty(PY_CODEPAYS)) && (TYPEOPERATION == "01"))
            {
                clsReponse.SL_RESULTAT = "FALSE";
                clsReponse.SL_MESSAGE = "L'indicatif est obligatoire !!!";
                clsReponse.SL_CODEMESSAGE = "00";
                ListeReponse.Add(clsReponse);
                return ListeReponse[0];
            }

            if (string.IsNullOrEmpty(TYPEOPERATION))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                ListeDonnee = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0006", "01");
                clsReponse.SL_CODEMESSAGE = ListeDonnee[0].SL_CODEMESSAGE;
                clsReponse.SL_RESULTAT = ListeDonnee[0].SL_RESULTAT;
                clsReponse.SL_MESSAGE = ListeDonnee[0].SL_MESSAGE;
                ListeReponse.Add(clsReponse);
                return ListeReponse[0];
            }

            // The place of residence is likewise required only for type "01".
            if ((string.IsNullOrEmpty(SO_LIEURESIDENCE)) && (TYPEOPERATION == "01"))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                ListeDonnee = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0085", "01");
                clsReponse.SL_CODEMESSAGE = ListeDonnee[0].SL_CODEMESSAGE;
                clsReponse.SL_RESULTAT = ListeDonnee[0].SL_RESULTAT;
                clsReponse.SL_MESSAGE = ListeDonnee[0].SL_MESSAGE;
                ListeReponse.Add(clsReponse);
                return ListeReponse[0];
            }

            if (string.IsNullOrEmpty(TYPEOPERATION))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                ListeDonnee = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0006", "01");
                clsReponse.SL_CODEMESSAGE = ListeDonnee[0].SL_CODEMESSAGE;
                clsReponse.SL_RESULTAT = ListeDonnee[0].SL_RESULTAT;
                clsReponse.SL_MESSAGE = ListeDonnee[0].SL_MESSAGE;
                ListeReponse.Add(clsReponse);
                return ListeReponse[0];
            }

            // Login, password and session key are each required and map to MSB0003, MSB0004 and
            // MSB0005 respectively.
            if (string.IsNullOrEmpty(SL_LOGIN))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                ListeDonnee = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0003", "01");
                clsReponse.SL_CODEMESSAGE = ListeDonnee[0].SL_CODEMESSAGE;
                clsReponse.SL_RESULTAT = ListeDonnee[0].SL_RESULTAT;
                clsReponse.SL_MESSAGE = ListeDonnee[0].SL_MESSAGE;
                ListeReponse.Add(clsReponse);
                return ListeReponse[0];
            }

            if (string.IsNullOrEmpty(SL_MOTDEPASSE))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                ListeDonnee = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0004", "01");
                clsReponse.SL_CODEMESSAGE = ListeDonnee[0].SL_CODEMESSAGE;
                clsReponse.SL_RESULTAT = ListeDonnee[0].SL_RESULTAT;
                clsReponse.SL_MESSAGE = ListeDonnee[0].SL_MESSAGE;
                ListeReponse.Add(clsReponse);
                return ListeReponse[0];
            }

            if (string.IsNullOrEmpty(SL_CLESESSION))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                ListeDonnee = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0005", "01");
                clsReponse.SL_CODEMESSAGE = ListeDonnee[0].SL_CODEMESSAGE;
                clsReponse.SL_RESULTAT = ListeDonnee[0].SL_RESULTAT;
                clsReponse.SL_MESSAGE = ListeDonnee[0].SL_MESSAGE;
                ListeReponse.Add(clsReponse);
                return ListeReponse[0];
            }

            // The token and the saver identifier are checked with fixed French messages and code
            // "00"; pvgDemandeToken below uses both together.
            if (string.IsNullOrEmpty(TK_TOKEN))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsReponse.SL_CODEMESSAGE = "00";
                clsReponse.SL_RESULTAT = "FALSE";
                clsReponse.SL_MESSAGE = "Token invalide !!!";
                ListeReponse.Add(clsReponse);
                return ListeReponse[0];
            }

            if (string.IsNullOrEmpty(EJ_IDEPARGNANTJOURNALIER))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsReponse.SL_CODEMESSAGE = "00";
                clsReponse.SL_RESULTAT = "FALSE";
                clsReponse.SL_MESSAGE = "Le code de l'épargnant est obligatoire !!!";
                ListeReponse.Add(clsReponse);
                return ListeReponse[0];
            }


            // From here a transaction is open, so every return inside this block still passes
            // through finally, which ends the transaction according to the first response.
            try
            {

                clsDonnee.pvgDemarrerTransaction();

                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();

                // Validation de la licence

                ListeDonnee = clsTontinewebWSBLL.pvgValidationdelaLicence(clsDonnee, LG_CODELANGUE, OS_MACADRESSE, "01");

                // The licence is validated for the device address; a FALSE result is copied and
                // returned, and finally then sees FALSE.
                if (ListeDonnee[0].SL_RESULTAT == "FALSE")
                {
                    clsReponse.SL_CODEMESSAGE = ListeDonnee[0].SL_CODEMESSAGE;
                    clsReponse.SL_RESULTAT = ListeDonnee[0].SL_RESULTAT;
                    clsReponse.SL_MESSAGE = ListeDonnee[0].SL_MESSAGE;
                    ListeReponse.Add(clsReponse);
                    return ListeReponse[0];
                }


                // The token is checked against the agency and saver; the new clsHttoken is
                // replaced by the call's result, and a FALSE status stops the request with that
                // result's code and message.
                clsHttoken cls_token = new clsHttoken();
                cls_token = clsTontinewebWSBLL.pvgDemandeToken(clsDonnee, AG_CODEAGENCE, TK_TOKEN, "03", EJ_IDEPARGNANTJOURNALIER, "2");

                if (cls_token.SL_RESULTAT == "FALSE")
                {
                    clsReponse.SL_CODEMESSAGE = cls_token.SL_CODEMESSAGE;
                    clsReponse.SL_RESULTAT = cls_token.SL_RESULTAT;
                    clsReponse.SL_MESSAGE = cls_token.SL_MESSAGE;
                    ListeReponse.Add(clsReponse);
                    return ListeReponse[0];
                }

                // Chercher le code compte dans la table des épargants journaliers

                string codeCompte = "";

                // The saver's rows are loaded by agency and identifier, passed through OE_PARAM in
                // that order.
                DataSet ds_donne = new DataSet();
                clsObjetEnvoi.OE_PARAM = new string[] { AG_CODEAGENCE, EJ_IDEPARGNANTJOURNALIER };
                ds_donne = clsTontinewebWSBLL.pvgChargerDansDataSetEPARGNANTJOURNALIERSelonId(clsDonnee, clsObjetEnvoi);

                // Each row overwrites codeCompte, so with two rows the second row's account is
                // kept; with no rows codeCompte stays empty and is still passed to the
                // subscription call.
                foreach (DataRow Donnee in ds_donne.Tables[0].Rows)
                {
                    codeCompte = Donnee["CO_CODECOMPTE"].ToString();
                }


                // Souscription
                ListeReponse = clsTontinewebWSBLL.pvgSouscriptionMobileBanking(clsDonnee, LG_CODELANGUE, AG_CODEAGENCE, codeCompte, SO_CODESOUSCRIPTION, PY_CODEPAYS, SO_TELEPHONE, DATEJOURNEE, SO_EMAIL, SO_LIEURESIDENCE, EJ_IDEPARGNANTJOURNALIER, TYPEOPERATION);

                // Enregistrer dans cinetpay si la connexion est disponible
                if ((ListeReponse[0].SL_RESULTAT == "TRUE") && (TYPEOPERATION != "02"))
                {
                    // This block runs only after a successful subscription whose type is not "02",
                    // that is "01"; it registers the subscriber with CinetPay using credentials
                    // stored on the agency.
                    List<clsCinetpay> Items_Login = new List<clsCinetpay>();
                    clsCinetpaytoken cls_Login = new clsCinetpaytoken();
                    clsParametreWSBLL clsParametreWSBLL = new clsParametreWSBLL();
                    clsObjetEnvoi pcls_ObjetEnvoi = new clsObjetEnvoi();
                    clsAgence clsAgence = new clsAgence();


                    /////////IDENTIFICATION/////////
                    clsParametreWSBLL = new clsParametreWSBLL();
                    pcls_ObjetEnvoi = new clsObjetEnvoi();
                    string[] pcls_param = { AG_CODEAGENCE };
                    pcls_ObjetEnvoi.OE_PARAM = pcls_param;
                    // The agency's CinetPay password and API key are read from the record returned
                    // for AG_CODEAGENCE.
                    clsAgence = clsParametreWSBLL.pvgTableLabelAgenceCrypter(clsDonnee, pcls_ObjetEnvoi);

                    cls_Login.Password = clsAgence.AG_CINETAPIPWD;
                    cls_Login.Apikey = clsAgence.AG_CINETAPIKEY;

                    // The token is requested only when IsNetworkConnected reports a connection;
                    // otherwise Items_Login stays empty and the next check fails the request.
                    if (IsNetworkConnected()) Items_Login = pvgDemendetoken(cls_Login);

                    if (Items_Login.Count == 0)
                    {
                        // Replacing ListeReponse drops the successful subscription result, so the
                        // caller and the finally block both see FALSE. The exception thrown below
                        // is caught at once, and the catch returns the failure response.
                        ListeReponse = new List<clsResultat>();
                        clsReponse.SL_CODEMESSAGE = "00";
                        clsReponse.SL_RESULTAT = "FALSE";
                        clsReponse.SL_MESSAGE = "La demande de token a échoué !!!";
                        ListeReponse.Add(clsReponse);
                        try
                        {
                            throw new System.Exception("Test Exception");
                        }
                        catch
                        {
                            return ListeReponse[0];
                        }
                    }

                    List<clsDataContact> items_res = new List<clsDataContact>();
                    List<clsCinetpayContact> Items_cinetpayContact = new List<clsCinetpayContact>();
                    clsCinetpayContact cinetpayContact = new clsCinetpayContact();
                    clsDataToken data = new clsDataToken();
                    // Only the first token entry is used; its data authorises the contact call
                    // below.
                    data = Items_Login[0].data;
                    cinetpayContact.email = SO_EMAIL;
                    // The contact combines the request's e-mail and phone with the name and first
                    // names returned by the subscription call; the prefix is fixed rather than
                    // taken from PY_CODEPAYS.
                    cinetpayContact.prefix = "225";
                    cinetpayContact.phone = SO_TELEPHONE;
                    cinetpayContact.name = ListeReponse[0].SL_NOM;
                    cinetpayContact.surname = ListeReponse[0].SL_PRENOMS;
                    Items_cinetpayContact.Add(cinetpayContact);

                    // As with the token, the contact is added only when a connection is reported;
                    // an empty result from either cause ends the request with the "(00)" message.
                    if (IsNetworkConnected()) items_res = pvgAddContact(Items_cinetpayContact, data);

                    if (items_res.Count == 0)
                    {
                        // The subscription result is again discarded for a FALSE response, which
                        // the caller receives through the catch below and which finally reads when
                        // ending the transaction.
                        ListeReponse = new List<clsResultat>();
                        clsReponse.SL_CODEMESSAGE = "00";
                        clsReponse.SL_RESULTAT = "FALSE";
                        clsReponse.SL_MESSAGE = "Le service n'est pas disponible (00) !!!";
                        ListeReponse.Add(clsReponse);
                        try
                        {
                            throw new System.Exception("Le service n'est pas disponible (00) !!!");
                        }
                        catch
                        {
                            return ListeReponse[0];
                        }
                    }
                    ////////////////////////////
                }

                // This check runs for both types whenever the earlier steps did not return. When
                // no connection is found the list is replaced with a FALSE response; the exception
                // thrown below is swallowed, so execution reaches the final return, which hands
                // that response back.
                if (!(CheckForInternetConnection()))
                {
                    ListeReponse = new List<clsResultat>();
                    clsReponse.SL_CODEMESSAGE = "00";
                    clsReponse.SL_RESULTAT = "FALSE";
                    clsReponse.SL_MESSAGE = "La connexion internet n'est pas disponible !!!";
                    ListeReponse.Add(clsReponse);
                    try
                    {
                        throw new System.Exception("Test Exception");
                    }
                    catch
                    {

                    }
                }

            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                // SQL errors put their message at the head of the list so that finally and the
                // final return both read it, even when the list already held a result.
                clsReponse.SL_CODEMESSAGE = "00";
                clsReponse.SL_RESULTAT = "FALSE";
                clsReponse.SL_MESSAGE = ex.Message;
                ListeReponse.Insert(0, clsReponse);
            }
            catch (System.Exception ex)
            {
                // Any other exception, such as an index error from an empty result list, is
                // reported the same way with code "00".
                clsReponse.SL_CODEMESSAGE = "00";
                clsReponse.SL_RESULTAT = "FALSE";
                clsReponse.SL_MESSAGE = ex.Message;
                ListeReponse.Insert(0, clsReponse);
            }
            finally
            {
                // Reading element 0 relies on the list holding at least one element, which the
                // catch blocks ensure after an exception. A FALSE first result calls
                // SetValue(false) on clsObjetRetour before its OR_BOOLEEN is read.
                if (ListeReponse[0].SL_RESULTAT == "FALSE")
                {
                    clsObjetRetour.SetValue(false);
                }
                // The transaction is ended with the negation of OR_BOOLEEN, so the value held by
                // clsObjetRetour decides how pvgTerminerTransaction closes the transaction started
                // at the top of the try block.
                clsDonnee.pvgTerminerTransaction(!clsObjetRetour.OR_BOOLEEN);
            }

            // On normal completion the first element is returned: either the subscription result
            // or the FALSE response set by the connection check.
            return ListeReponse[0];
        }

        #endregion

    }
}
