/*
 * Two service operations for a mobile client each check a request field by field and then return a
 * list read through clsTontinewebWSBLL: a portfolio situation as clsTontineCarte items, and a
 * client list filtered by point of sale, client data and a date range as clsListedesclients items.
 * Each failed check asks pvgMobileSystemeException for a coded message and returns a one-item list
 * carrying SL_CODEMESSAGE, SL_RESULTAT and SL_MESSAGE instead of data. Only when every check
 * passes does a method read the OE_D and OE_X settings into the shared clsDonnee, start a
 * transaction, validate the session key and then the licence, and run the query. A finally block
 * ends that transaction on every exit from the try block, including the early returns inside it.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using TontineMobile.BOJ;
using TontineMobile.WSBLL;
using TontineMobile.WSTOOLS;
using WEB.WSTOOLS;

namespace TontineMobile.WCF
{
    public partial class TontinewebClasse : ITontinewebClasse
    {

        /// <summary>
        /// Builds the portfolio situation for an agency and a day, returning either the list from
        /// the business layer or a single error item; callers tell the two apart through
        /// SL_RESULTAT, not through an empty list or an exception. Checks run in a fixed order
        /// (agency, day, date format, language, MAC address, commercial, then app version, login,
        /// password and session key), and only the first failure is reported.
        /// </summary>
        public List<clsTontineCarte> pvgSituationportefeuilleclient(string DATEJOURNEE, string AG_CODEAGENCE,
                                                                      string CL_CODECLIENT, string CT_CODECARTE, string CM_IDCOMMERCIAL,
                                                                      string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION,
                                                                      string SL_VERSIONAPK, string LG_CODELANGUE, string OS_MACADRESSE,
                                                                      string OP_CODEOPERATEUR)
        {
            // ObjetRetour is only changed by the catch blocks, through SetValueMessage, and its
            // OR_BOOLEEN is read in the finally block to choose the argument for
            // pvgTerminerTransaction.
            clsObjetRetour ObjetRetour = new clsObjetRetour();
            // A new clsObjetEnvoi whose OE_D and OE_X are only filled from AppSettings inside the
            // try block, so every validation branch above that block copies onto clsDonnee
            // whatever OE_D this new object holds before that assignment.
            clsObjetEnvoi ObjetEnvoi = new clsObjetEnvoi();

            List<clsTontineCarte> ListeTontine = new List<clsTontineCarte>();
            // One item shared by every failure path: its three message fields are filled and it
            // becomes the sole element of the returned list.
            clsTontineCarte Tontine = new clsTontineCarte();

            List<clsMiccomptewebResultat> ListeResult = new List<clsMiccomptewebResultat>();

            // The optional operator and card codes are turned from null into empty strings so the
            // business layer receives a string for both; neither is validated further.
            if (string.IsNullOrEmpty(OP_CODEOPERATEUR)) OP_CODEOPERATEUR = "";
            if (string.IsNullOrEmpty(CT_CODECARTE)) CT_CODECARTE = "";

            //---------Controle des Champs Obligatoires---------
            if (string.IsNullOrEmpty(AG_CODEAGENCE))
            {
                // Each mandatory-field branch follows the same steps: a new business object, the
                // encryption key set on clsDonnee, a lookup of the message code in the requested
                // language, and a copy of the first row of that lookup into Tontine.
                // ListeResult[0] is read without a count check, so the lookup is relied on to
                // return at least one row.
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();

                clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
                // The language is only checked further down, so this lookup and the two date
                // lookups below can run with an empty or null LG_CODELANGUE.
                ListeResult = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0027", "01");
                Tontine.SL_CODEMESSAGE = ListeResult[0].SL_CODEMESSAGE;
                Tontine.SL_RESULTAT = ListeResult[0].SL_RESULTAT;
                Tontine.SL_MESSAGE = ListeResult[0].SL_MESSAGE;
                ListeTontine.Add(Tontine);
                return ListeTontine;
            }
            else if (string.IsNullOrEmpty(DATEJOURNEE))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();

                clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
                ListeResult = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0014", "01");
                Tontine.SL_CODEMESSAGE = ListeResult[0].SL_CODEMESSAGE;
                Tontine.SL_RESULTAT = ListeResult[0].SL_RESULTAT;
                Tontine.SL_MESSAGE = ListeResult[0].SL_MESSAGE;
                ListeTontine.Add(Tontine);
                return ListeTontine;
            }
            else if (!WEB.WSTOOLS.clsDate.ClasseDate.pvgTestSiDate1(DATEJOURNEE))
            {
                // pvgTestSiDate1 decides whether DATEJOURNEE is an acceptable date string; an
                // empty day never reaches it because the branch before returns first.
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();

                clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
                ListeResult = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0015", "01");
                Tontine.SL_CODEMESSAGE = ListeResult[0].SL_CODEMESSAGE;
                Tontine.SL_RESULTAT = ListeResult[0].SL_RESULTAT;
                Tontine.SL_MESSAGE = ListeResult[0].SL_MESSAGE;
                ListeTontine.Add(Tontine);
                return ListeTontine;
            }
            else if (string.IsNullOrEmpty(LG_CODELANGUE))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();

                clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
                ListeResult = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0255", "01");
                Tontine.SL_CODEMESSAGE = ListeResult[0].SL_CODEMESSAGE;
                Tontine.SL_RESULTAT = ListeResult[0].SL_RESULTAT;
                Tontine.SL_MESSAGE = ListeResult[0].SL_MESSAGE;
                ListeTontine.Add(Tontine);
                return ListeTontine;
            }
            else if (string.IsNullOrEmpty(OS_MACADRESSE))
            {
                // The MAC address is required here because it is the only input to the licence
                // check in the try block below.
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();

                clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
                ListeResult = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0241", "01");
                Tontine.SL_CODEMESSAGE = ListeResult[0].SL_CODEMESSAGE;
                Tontine.SL_RESULTAT = ListeResult[0].SL_RESULTAT;
                Tontine.SL_MESSAGE = ListeResult[0].SL_MESSAGE;
                ListeTontine.Add(Tontine);
                return ListeTontine;
            }
            else if (string.IsNullOrEmpty(CM_IDCOMMERCIAL))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();

                clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
                ListeResult = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0241", "01");
                // This branch reuses the lookup for MSB0241, the same code as the MAC address
                // check, and keeps its SL_RESULTAT and SL_MESSAGE, but SL_CODEMESSAGE is set to a
                // fixed French text instead of the looked-up code.
                Tontine.SL_CODEMESSAGE = "Le commercial doit être renseigné !!!";
                Tontine.SL_RESULTAT = ListeResult[0].SL_RESULTAT;
                Tontine.SL_MESSAGE = ListeResult[0].SL_MESSAGE;
                ListeTontine.Add(Tontine);
                return ListeTontine;
            }
            else
            {
                // The client code is zero-padded to eight digits, so "123" becomes "00000123" and
                // an eight-digit code keeps its digits; an empty or null code becomes an empty
                // string. This runs before the try block, so a code double.Parse cannot read
                // throws out of this method instead of producing an error item.
                if (!string.IsNullOrEmpty(CL_CODECLIENT)) CL_CODECLIENT = string.Format("{0:00000000}", double.Parse(CL_CODECLIENT));
                else CL_CODECLIENT = "";

                //---------Controle de Sécurité----------
                if (string.IsNullOrEmpty(SL_VERSIONAPK))
                {
                    // The security fields are checked only after all business fields pass, in the
                    // order app version, login, password, session key, each with its own message
                    // code.
                    clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();

                    clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
                    ListeResult = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0001", "01");
                    Tontine.SL_CODEMESSAGE = ListeResult[0].SL_CODEMESSAGE;
                    Tontine.SL_RESULTAT = ListeResult[0].SL_RESULTAT;
                    Tontine.SL_MESSAGE = ListeResult[0].SL_MESSAGE;
                    ListeTontine.Add(Tontine);
                    return ListeTontine;
                }
                else if (string.IsNullOrEmpty(SL_LOGIN))
                {
                    clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();

                    clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
                    ListeResult = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0003", "01");
                    Tontine.SL_CODEMESSAGE = ListeResult[0].SL_CODEMESSAGE;
                    Tontine.SL_RESULTAT = ListeResult[0].SL_RESULTAT;
                    Tontine.SL_MESSAGE = ListeResult[0].SL_MESSAGE;
                    ListeTontine.Add(Tontine);
                    return ListeTontine;
                }
                else if (string.IsNullOrEmpty(SL_MOTDEPASSE))
                {
                    clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();

                    clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
                    ListeResult = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0004", "01");
                    Tontine.SL_CODEMESSAGE = ListeResult[0].SL_CODEMESSAGE;
                    Tontine.SL_RESULTAT = ListeResult[0].SL_RESULTAT;
                    Tontine.SL_MESSAGE = ListeResult[0].SL_MESSAGE;
                    ListeTontine.Add(Tontine);
                    return ListeTontine;
                }
                else if (string.IsNullOrEmpty(SL_CLESESSION))
                {
                    clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();

                    clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
                    ListeResult = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0005", "01");
                    Tontine.SL_CODEMESSAGE = ListeResult[0].SL_CODEMESSAGE;
                    Tontine.SL_RESULTAT = ListeResult[0].SL_RESULTAT;
                    Tontine.SL_MESSAGE = ListeResult[0].SL_MESSAGE;
                    ListeTontine.Add(Tontine);
                    return ListeTontine;
                }
                else
                {
                    // Configuration, the transaction and every database call sit in this try
                    // block, so SQL and other errors become a single FALSE item instead of leaving
                    // the service.
                    try
                    {
                        //Ouverture des parametres
                        ObjetEnvoi.OE_D = System.Configuration.ConfigurationManager.AppSettings["OE_D"];
                        ObjetEnvoi.OE_X = System.Configuration.ConfigurationManager.AppSettings["OE_X"];

                        // The OE_D and OE_X settings are copied onto the shared clsDonnee as its
                        // encryption key and user, and only then is the transaction started on
                        // that same object.
                        clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
                        clsDonnee.vogUtilisateur = ObjetEnvoi.OE_X;

                        // Once this has run, the finally block below ends the transaction whether
                        // the method returns data, returns a session or licence failure, or
                        // catches an exception.
                        clsDonnee.pvgDemarrerTransaction();

                        clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();

                        //Contrôle de validation de la clé de  session
                        ListeResult = clsTontinewebWSBLL.pvgValidationdelaCledeSession(clsDonnee, LG_CODELANGUE, SL_LOGIN, SL_MOTDEPASSE, SL_CLESESSION, SL_VERSIONAPK, "03");
                        // The session check runs before the licence check and the query; a
                        // first-row result of exactly "FALSE" stops the request with the message
                        // the check produced, while any other value lets it continue.
                        if (ListeResult[0].SL_RESULTAT == "FALSE")
                        {
                            Tontine.SL_CODEMESSAGE = ListeResult[0].SL_CODEMESSAGE;
                            Tontine.SL_RESULTAT = ListeResult[0].SL_RESULTAT;
                            Tontine.SL_MESSAGE = ListeResult[0].SL_MESSAGE;
                            ListeTontine.Add(Tontine);
                            return ListeTontine;
                        }

                        //Contrôle de validation de la clé de  licence
                        ListeResult = clsTontinewebWSBLL.pvgValidationdelaLicence(clsDonnee, LG_CODELANGUE, OS_MACADRESSE, "02");
                        // Licence validation takes only the MAC address and, like the session
                        // check, reports failure through the string "FALSE" in the first row.
                        if (ListeResult[0].SL_RESULTAT == "FALSE")
                        {
                            Tontine.SL_CODEMESSAGE = ListeResult[0].SL_CODEMESSAGE;
                            Tontine.SL_RESULTAT = ListeResult[0].SL_RESULTAT;
                            Tontine.SL_MESSAGE = ListeResult[0].SL_MESSAGE;
                            ListeTontine.Add(Tontine);
                            return ListeTontine;
                        }

                        // The business layer returns the whole list, which replaces the initial
                        // empty one. Its argument order differs from this method's, with
                        // DATEJOURNEE after the card code and the commercial after the day, so a
                        // change to either signature has to keep the positions matched.
                        ListeTontine = clsTontinewebWSBLL.pvgSituationportefeuilleclient(clsDonnee, AG_CODEAGENCE,
                                                            CL_CODECLIENT, CT_CODECARTE, DATEJOURNEE, CM_IDCOMMERCIAL,
                                                            LG_CODELANGUE, OP_CODEOPERATEUR);
                    }
                    catch (SqlException Ex)
                    {
                        // SqlException is caught before the general handler; both build a brand
                        // new one-item list with SL_RESULTAT "FALSE" and the exception text,
                        // discarding anything gathered so far, and record the failure in
                        // ObjetRetour.
                        ObjetRetour.SetValueMessage(false, Ex.Message);
                        ListeTontine = new List<clsTontineCarte> { new clsTontineCarte { SL_RESULTAT = "FALSE", SL_MESSAGE = Ex.Message } };
                    }
                    catch (Exception Ex)
                    {
                        ObjetRetour.SetValueMessage(false, Ex.Message);
                        ListeTontine = new List<clsTontineCarte> { new clsTontineCarte { SL_RESULTAT = "FALSE", SL_MESSAGE = Ex.Message } };
                    }
                    finally
                    {
                        // The flag passed is the negation of ObjetRetour.OR_BOOLEEN, the object
                        // the catch blocks update through SetValueMessage, so how the transaction
                        // is ended depends on that object's state at this point.
                        clsDonnee.pvgTerminerTransaction(!ObjetRetour.OR_BOOLEEN);
                    }

                    // Reached after a successful query or a caught exception; the session and
                    // licence failures inside the try block have already returned.
                    return ListeTontine;
                }
            }
        }
        /// <summary>
        /// Liste des clients par point de vente et période
        /// </summary>
        /// <returns></returns>
        public List<clsListedesclients> pvgListeDesClients(string DATEJOURNEE, string AG_CODEAGENCE, string PV_CODEPOINTVENTE,
                                                           string CL_CODECLIENT, string CL_TELEPHONE, string CL_NOMCLIENT,
                                                           string CL_PRENOMCLIENT, string DATEJOURNEE1, string DATEJOURNEE2,
                                                           string NOMBRELIGNE, string OP_CODEOPERATEUR, string SL_LOGIN,
                                                           string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK,
                                                           string ET_TYPEETAT, string LG_CODELANGUE, string OS_MACADRESSE)
        {
            // Lists clients for the given filters and period, limited to NOMBRELIGNE rows, or
            // returns one error item. Unlike the portfolio method it checks language, MAC address
            // and app version first, then the dates, the row count, the credentials and the report
            // type, and it passes CL_CODECLIENT and AG_CODEAGENCE to the business layer as
            // received, without padding or a required-field check.
            clsObjetRetour ObjetRetour = new clsObjetRetour();
            clsObjetEnvoi ObjetEnvoi = new clsObjetEnvoi();

            // ListeClient starts empty and, on success, is replaced by the business layer's list;
            // the catch blocks add their error item to this initial list, which is still empty
            // then because the assignment only happens after the query returns.
            List<clsListedesclients> ListeClient = new List<clsListedesclients>();
            List<clsMiccomptewebResultat> ListeResult = new List<clsMiccomptewebResultat>();
            clsListedesclients client = new clsListedesclients();

            // Only the point of sale is turned from null into an empty string here; the other
            // optional filters go to the business layer unchanged.
            if (string.IsNullOrEmpty(PV_CODEPOINTVENTE)) PV_CODEPOINTVENTE = "";

            //---------Controle des Champs Obligatoires---------
            if (string.IsNullOrEmpty(LG_CODELANGUE))
            {
                // The language is checked first in this method, so every later lookup has a
                // language code to work with.
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();

                clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
                ListeResult = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0255", "01");
                client.SL_CODEMESSAGE = ListeResult[0].SL_CODEMESSAGE;
                client.SL_RESULTAT = ListeResult[0].SL_RESULTAT;
                client.SL_MESSAGE = ListeResult[0].SL_MESSAGE;
                ListeClient.Add(client);
                return ListeClient;
            }
            else if (string.IsNullOrEmpty(OS_MACADRESSE))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();

                clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
                ListeResult = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0241", "01");
                client.SL_CODEMESSAGE = ListeResult[0].SL_CODEMESSAGE;
                client.SL_RESULTAT = ListeResult[0].SL_RESULTAT;
                client.SL_MESSAGE = ListeResult[0].SL_MESSAGE;
                ListeClient.Add(client);
                return ListeClient;
            }
            else if (string.IsNullOrEmpty(SL_VERSIONAPK))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();

                clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
                ListeResult = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0001", "01");
                client.SL_CODEMESSAGE = ListeResult[0].SL_CODEMESSAGE;
                client.SL_RESULTAT = ListeResult[0].SL_RESULTAT;
                client.SL_MESSAGE = ListeResult[0].SL_MESSAGE;
                ListeClient.Add(client);
                return ListeClient;
            }
            else if (string.IsNullOrEmpty(DATEJOURNEE1))
            {
                // Both bounds of the period are required, each with its own message code, before
                // either is tested for format.
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();

                clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
                ListeResult = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0030", "01");
                client.SL_CODEMESSAGE = ListeResult[0].SL_CODEMESSAGE;
                client.SL_RESULTAT = ListeResult[0].SL_RESULTAT;
                client.SL_MESSAGE = ListeResult[0].SL_MESSAGE;
                ListeClient.Add(client);
                return ListeClient;
            }
            else if (string.IsNullOrEmpty(DATEJOURNEE2))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();

                clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
                ListeResult = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0031", "01");
                client.SL_CODEMESSAGE = ListeResult[0].SL_CODEMESSAGE;
                client.SL_RESULTAT = ListeResult[0].SL_RESULTAT;
                client.SL_MESSAGE = ListeResult[0].SL_MESSAGE;
                ListeClient.Add(client);
                return ListeClient;
            }
            else if (!WEB.WSTOOLS.clsDate.ClasseDate.pvgTestSiDate1(DATEJOURNEE1))
            {
                // Format checks come after both presence checks, so an empty second date is
                // reported before a malformed first one.
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();

                clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
                ListeResult = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0032", "01");
                client.SL_CODEMESSAGE = ListeResult[0].SL_CODEMESSAGE;
                client.SL_RESULTAT = ListeResult[0].SL_RESULTAT;
                client.SL_MESSAGE = ListeResult[0].SL_MESSAGE;
                ListeClient.Add(client);
                return ListeClient;
            }
            else if (!WEB.WSTOOLS.clsDate.ClasseDate.pvgTestSiDate1(DATEJOURNEE2))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();

                clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
                ListeResult = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0033", "01");
                client.SL_CODEMESSAGE = ListeResult[0].SL_CODEMESSAGE;
                client.SL_RESULTAT = ListeResult[0].SL_RESULTAT;
                client.SL_MESSAGE = ListeResult[0].SL_MESSAGE;
                ListeClient.Add(client);
                return ListeClient;
            }
            else if (DateTime.Parse(DATEJOURNEE1) > DateTime.Parse(DATEJOURNEE2))
            {
                // Both strings have passed pvgTestSiDate1 and are parsed with DateTime.Parse to
                // compare them. A start later than the end gets MSB0065; equal dates pass because
                // the test is strictly greater, so a one-day period is allowed.
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();

                clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
                ListeResult = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0065", "01");
                client.SL_CODEMESSAGE = ListeResult[0].SL_CODEMESSAGE;
                client.SL_RESULTAT = ListeResult[0].SL_RESULTAT;
                client.SL_MESSAGE = ListeResult[0].SL_MESSAGE;
                ListeClient.Add(client);
                return ListeClient;
            }
            else if (clsChaineCaractere.ClasseChaineCaractere.isLetter(NOMBRELIGNE))
            {
                // Three successive checks share MSB0007: a value isLetter flags, an empty value,
                // and the exact string "0". A value passing them is given to int.Parse inside the
                // try block, so text it cannot parse ends in the general catch as a FALSE item.
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();

                clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
                ListeResult = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0007", "01");
                client.SL_CODEMESSAGE = ListeResult[0].SL_CODEMESSAGE;
                client.SL_RESULTAT = ListeResult[0].SL_RESULTAT;
                client.SL_MESSAGE = ListeResult[0].SL_MESSAGE;
                ListeClient.Add(client);
                return ListeClient;
            }
            else if (string.IsNullOrEmpty(NOMBRELIGNE))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();

                clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
                ListeResult = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0007", "01");
                client.SL_CODEMESSAGE = ListeResult[0].SL_CODEMESSAGE;
                client.SL_RESULTAT = ListeResult[0].SL_RESULTAT;
                client.SL_MESSAGE = ListeResult[0].SL_MESSAGE;
                ListeClient.Add(client);
                return ListeClient;
            }
            else if (NOMBRELIGNE == "0")
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();

                clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
                ListeResult = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0007", "01");
                client.SL_CODEMESSAGE = ListeResult[0].SL_CODEMESSAGE;
                client.SL_RESULTAT = ListeResult[0].SL_RESULTAT;
                client.SL_MESSAGE = ListeResult[0].SL_MESSAGE;
                ListeClient.Add(client);
                return ListeClient;
            }
            else if (string.IsNullOrEmpty(SL_LOGIN))
            {
                // Login, password and session key are checked here, after the row count and before
                // the report type, with the same message codes as in the portfolio method.
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();

                clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
                ListeResult = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0003", "01");
                client.SL_CODEMESSAGE = ListeResult[0].SL_CODEMESSAGE;
                client.SL_RESULTAT = ListeResult[0].SL_RESULTAT;
                client.SL_MESSAGE = ListeResult[0].SL_MESSAGE;
                ListeClient.Add(client);
                return ListeClient;
            }
            else if (string.IsNullOrEmpty(SL_MOTDEPASSE))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();

                clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
                ListeResult = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0004", "01");
                client.SL_CODEMESSAGE = ListeResult[0].SL_CODEMESSAGE;
                client.SL_RESULTAT = ListeResult[0].SL_RESULTAT;
                client.SL_MESSAGE = ListeResult[0].SL_MESSAGE;
                ListeClient.Add(client);
                return ListeClient;
            }
            else if (string.IsNullOrEmpty(SL_CLESESSION))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();

                clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
                ListeResult = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0005", "01");
                client.SL_CODEMESSAGE = ListeResult[0].SL_CODEMESSAGE;
                client.SL_RESULTAT = ListeResult[0].SL_RESULTAT;
                client.SL_MESSAGE = ListeResult[0].SL_MESSAGE;
                ListeClient.Add(client);
                return ListeClient;
            }
            else if (string.IsNullOrEmpty(ET_TYPEETAT))
            {
                // ET_TYPEETAT must be present and one of "04", "05", "06" or "07": an empty value
                // gets MSB0006 and any other value gets MSB0034 in the next branch.
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();

                clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
                ListeResult = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0006", "01");
                client.SL_CODEMESSAGE = ListeResult[0].SL_CODEMESSAGE;
                client.SL_RESULTAT = ListeResult[0].SL_RESULTAT;
                client.SL_MESSAGE = ListeResult[0].SL_MESSAGE;
                ListeClient.Add(client);
                return ListeClient;
            }
            else if (ET_TYPEETAT != "04" && ET_TYPEETAT != "05" &&
                ET_TYPEETAT != "06" && ET_TYPEETAT != "07")
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();

                clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
                ListeResult = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0034", "01");
                client.SL_CODEMESSAGE = ListeResult[0].SL_CODEMESSAGE;
                client.SL_RESULTAT = ListeResult[0].SL_RESULTAT;
                client.SL_MESSAGE = ListeResult[0].SL_MESSAGE;
                ListeClient.Add(client);
                return ListeClient;
            }
            else
            {
                // From here the flow matches the portfolio method: settings onto clsDonnee,
                // transaction, session check, licence check, then the query.
                try
                {
                    //Ouverture des parametres
                    ObjetEnvoi.OE_D = System.Configuration.ConfigurationManager.AppSettings["OE_D"];
                    ObjetEnvoi.OE_X = System.Configuration.ConfigurationManager.AppSettings["OE_X"];

                    clsDonnee.vogCleCryptage = ObjetEnvoi.OE_D;
                    clsDonnee.vogUtilisateur = ObjetEnvoi.OE_X;

                    // The finally block below ends this transaction on every exit, including the
                    // FALSE returns from the two checks that follow.
                    clsDonnee.pvgDemarrerTransaction();

                    clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();

                    //Contrôle de validation de la clé de  session
                    ListeResult = clsTontinewebWSBLL.pvgValidationdelaCledeSession(clsDonnee, LG_CODELANGUE, SL_LOGIN, SL_MOTDEPASSE, SL_CLESESSION, SL_VERSIONAPK, "03");
                    if (ListeResult[0].SL_RESULTAT == "FALSE")
                    {
                        client.SL_CODEMESSAGE = ListeResult[0].SL_CODEMESSAGE;
                        client.SL_RESULTAT = ListeResult[0].SL_RESULTAT;
                        client.SL_MESSAGE = ListeResult[0].SL_MESSAGE;
                        ListeClient.Add(client);
                        return ListeClient;
                    }

                    //Contrôle de validation de la clé de  licence
                    ListeResult = clsTontinewebWSBLL.pvgValidationdelaLicence(clsDonnee, LG_CODELANGUE, OS_MACADRESSE, "02");
                    if (ListeResult[0].SL_RESULTAT == "FALSE")
                    {
                        client.SL_CODEMESSAGE = ListeResult[0].SL_CODEMESSAGE;
                        client.SL_RESULTAT = ListeResult[0].SL_RESULTAT;
                        client.SL_MESSAGE = ListeResult[0].SL_MESSAGE;
                        ListeClient.Add(client);
                        return ListeClient;
                    }

                    // NOMBRELIGNE is converted with int.Parse only here, inside the try block, so
                    // "50" becomes a limit of 50. The business layer also receives the login,
                    // password and session key that were just validated.
                    ListeClient = clsTontinewebWSBLL.pvgListeDesClients(clsDonnee, LG_CODELANGUE, AG_CODEAGENCE, PV_CODEPOINTVENTE,
                                                                         CL_CODECLIENT, CL_TELEPHONE, CL_NOMCLIENT, CL_PRENOMCLIENT,
                                                                         DATEJOURNEE1, DATEJOURNEE2, int.Parse(NOMBRELIGNE),
                                                                         OP_CODEOPERATEUR, SL_LOGIN, SL_MOTDEPASSE, SL_CLESESSION, ET_TYPEETAT);
                }
                catch (SqlException e)
                {
                    // Here the error item is the shared client object appended to ListeClient, so
                    // the result is a single FALSE item carrying the exception text.
                    client.SL_RESULTAT = "FALSE";
                    client.SL_MESSAGE = e.Message;
                    ListeClient.Add(client);
                }
                catch (Exception e)
                {
                    client.SL_RESULTAT = "FALSE";
                    client.SL_MESSAGE = e.Message;
                    ListeClient.Add(client);
                }
                finally
                {
                    // Runs after the early returns inside the try block as well, so every path
                    // that started the transaction also ends it.
                    clsDonnee.pvgTerminerTransaction(!ObjetRetour.OR_BOOLEEN);
                }

                // Reached after a successful query or a caught exception; ListeClient then holds
                // either the business layer's rows or the single error item.
                return ListeClient;
            }
        }
    }
}
