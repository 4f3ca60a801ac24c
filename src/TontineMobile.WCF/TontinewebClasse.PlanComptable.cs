/*
 * Exposes two service operations that return accounting data to a mobile client: a list of
 * clsPlancomptable entries for a requested account, and one clsSchemacomptable for a scheme type
 * code. Both follow the same path. First they check the required request strings in a fixed order.
 * On the first empty one, they return a single object carrying a coded message fetched through
 * clsTontinewebWSBLL. Otherwise they read OE_D and OE_X from the application settings, start a
 * transaction on clsDonnee, validate the session, and hand the query to the BLL. Failures come
 * back in the SL_CODEMESSAGE, SL_RESULTAT and SL_MESSAGE fields instead of being thrown, and the
 * finally block always ends the transaction.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Configuration;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data;

using TontineMobile.WSBLL;
using TontineMobile.WSTOOLS;
using TontineMobile.BOJ;

namespace TontineMobile.WCF
{
    /// <summary>
    /// Cette classe implémente toutes les méthodes de l'interface ITontinewebClasse
    /// </summary>
    public partial class TontinewebClasse : ITontinewebClasse
    {
        #region INFORMATIONS GENERALES
        
        /// <summary>
        /// Méthode faisant appel à cette méthode: pvgChargerDansDataSetPlancomptable(clsDonnee clsDonnee, clsObjetEnvoi OE)
        /// </summary>
        /// <param name="DATEJOURNEE">Date du jour</param>
        /// <param name="AG_CODEAGENCE">Code de l'agence</param>
        /// <param name="PL_NUMCOMPTE">Numero compte : Numero d'un compte</param>
        /// <param name="SL_LOGIN">Login de l'utilisateur</param>
        /// <param name="SL_MOTDEPASSE">Mot de passe de l'utilisateur</param>
        /// <param name="SL_CLESESSION">Numero de session</param>
        /// <param name="SL_VERSIONAPK">Code de la version de l'APK</param>
        /// <param name="LG_CODELANGUE">Code de langue</param>
        /// <param name="OS_MACADRESSE">Mac Adresse de la machine</param>
        /// <returns></returns>
        public List<clsPlancomptable> pvgChargerDansDataSetPlancomptable(string DATEJOURNEE, string AG_CODEAGENCE,
                                                                         string PL_NUMCOMPTE, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK,
                                                                         string LG_CODELANGUE, string OS_MACADRESSE)
        {
            // Local result object touched only by the catch blocks through SetValueMessage; the
            // finally block negates its OR_BOOLEEN to get the flag it passes to
            // pvgTerminerTransaction.
            clsObjetRetour clsObjetRetour = new clsObjetRetour();
            // Fresh send object whose OE_D and OE_X are filled from configuration only inside the
            // try block, so every validation branch above it reads the value a new instance holds.
            clsObjetEnvoi clsObjetEnvoi = new clsObjetEnvoi();

            List<clsPlancomptable> ListPlancomptable = new List<clsPlancomptable>();
            // This single instance is the one error item returned by each early-return branch and
            // by the no-record case; the success loop replaces it with a new object for each row.
            clsPlancomptable CLSPlancomptable = new clsPlancomptable();

            // Fixed first and third values of OE_PARAM; the requested account number sits between
            // them when the parameter array is built.
            string vpcodecompteterminal = "0001";
            string vplettrageterminal = "I";

            // Receives either a coded error message or the session check result from the BLL;
            // every branch reads only its first element.
            List<clsMiccomptewebResultat> ListVerificationdelogin = new List<clsMiccomptewebResultat>();

            // Required parameters are checked in this fixed order: agency, language, MAC address,
            // APK version, login, password, session key. The first null or empty one selects the
            // message code and ends the call. For example, a request missing both login and
            // password gets MSB0003 only. DATEJOURNEE and PL_NUMCOMPTE are never checked.
            if (string.IsNullOrEmpty(AG_CODEAGENCE))
            {
                clsTontinewebWSBLL WSBLL = new clsTontinewebWSBLL();
                //Cryptage de la chaine de connexion
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;

                //Recuperation du message d'erreur
                ListVerificationdelogin = WSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0074", "01");

                // Copies the code, result flag and text of the first message returned for MSB0074
                // into the single item sent back to the client.
                CLSPlancomptable.SL_CODEMESSAGE = ListVerificationdelogin[0].SL_CODEMESSAGE;
                CLSPlancomptable.SL_RESULTAT = ListVerificationdelogin[0].SL_RESULTAT;
                CLSPlancomptable.SL_MESSAGE = ListVerificationdelogin[0].SL_MESSAGE;

                ListPlancomptable.Add(CLSPlancomptable);

                return ListPlancomptable;

            }
            else if (string.IsNullOrEmpty(LG_CODELANGUE))
            {
                // Reached only with a null or empty language code, which is still passed as the
                // language to the message lookup below.
                clsTontinewebWSBLL WSBLL = new clsTontinewebWSBLL();
                //Cryptage de la chaine de connexion
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;

                //Recuperation du message d'erreur
                ListVerificationdelogin = WSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0255", "01");

                CLSPlancomptable.SL_CODEMESSAGE = ListVerificationdelogin[0].SL_CODEMESSAGE;
                CLSPlancomptable.SL_RESULTAT = ListVerificationdelogin[0].SL_RESULTAT;
                CLSPlancomptable.SL_MESSAGE = ListVerificationdelogin[0].SL_MESSAGE;

                ListPlancomptable.Add(CLSPlancomptable);

                return ListPlancomptable;

            }
            else if (string.IsNullOrEmpty(OS_MACADRESSE))
            {
                // Same shape as the branches above, with message code MSB0241 when the MAC address
                // is missing.
                clsTontinewebWSBLL WSBLL = new clsTontinewebWSBLL();
                //Cryptage de la chaine de connexion
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;

                //Recuperation du message d'erreur
                ListVerificationdelogin = WSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0241", "01");

                CLSPlancomptable.SL_CODEMESSAGE = ListVerificationdelogin[0].SL_CODEMESSAGE;
                CLSPlancomptable.SL_RESULTAT = ListVerificationdelogin[0].SL_RESULTAT;
                CLSPlancomptable.SL_MESSAGE = ListVerificationdelogin[0].SL_MESSAGE;

                ListPlancomptable.Add(CLSPlancomptable);

                return ListPlancomptable;

            }           
            else if (string.IsNullOrEmpty(SL_VERSIONAPK))
            {
                // A missing APK version is reported with message code MSB0001, still in the
                // client's requested language.
                clsTontinewebWSBLL WSBLL = new clsTontinewebWSBLL();
                //Cryptage de la chaine de connexion
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;

                //Recuperation du message d'erreur
                ListVerificationdelogin = WSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0001", "01");

                CLSPlancomptable.SL_CODEMESSAGE = ListVerificationdelogin[0].SL_CODEMESSAGE;
                CLSPlancomptable.SL_RESULTAT = ListVerificationdelogin[0].SL_RESULTAT;
                CLSPlancomptable.SL_MESSAGE = ListVerificationdelogin[0].SL_MESSAGE;

                ListPlancomptable.Add(CLSPlancomptable);

                return ListPlancomptable;

            }
            else if (string.IsNullOrEmpty(SL_LOGIN))
            {
                // Login, password and session key are checked in that order, giving MSB0003,
                // MSB0004 and MSB0005 respectively.
                clsTontinewebWSBLL WSBLL = new clsTontinewebWSBLL();
                //Cryptage de la chaine de connexion
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;

                //Recuperation du message d'erreur
                ListVerificationdelogin = WSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0003", "01");

                CLSPlancomptable.SL_CODEMESSAGE = ListVerificationdelogin[0].SL_CODEMESSAGE;
                CLSPlancomptable.SL_RESULTAT = ListVerificationdelogin[0].SL_RESULTAT;
                CLSPlancomptable.SL_MESSAGE = ListVerificationdelogin[0].SL_MESSAGE;

                ListPlancomptable.Add(CLSPlancomptable);

                return ListPlancomptable;

            }
            else if (string.IsNullOrEmpty(SL_MOTDEPASSE))
            {
                clsTontinewebWSBLL WSBLL = new clsTontinewebWSBLL();
                //Cryptage de la chaine de connexion
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;

                //Recuperation du message d'erreur
                ListVerificationdelogin = WSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0004", "01");

                CLSPlancomptable.SL_CODEMESSAGE = ListVerificationdelogin[0].SL_CODEMESSAGE;
                CLSPlancomptable.SL_RESULTAT = ListVerificationdelogin[0].SL_RESULTAT;
                CLSPlancomptable.SL_MESSAGE = ListVerificationdelogin[0].SL_MESSAGE;

                ListPlancomptable.Add(CLSPlancomptable);

                return ListPlancomptable;

            }
            else if (string.IsNullOrEmpty(SL_CLESESSION))
            {
                clsTontinewebWSBLL WSBLL = new clsTontinewebWSBLL();
                //Cryptage de la chaine de connexion
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;

                //Recuperation du message d'erreur
                ListVerificationdelogin = WSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0005", "01");

                CLSPlancomptable.SL_CODEMESSAGE = ListVerificationdelogin[0].SL_CODEMESSAGE;
                CLSPlancomptable.SL_RESULTAT = ListVerificationdelogin[0].SL_RESULTAT;
                CLSPlancomptable.SL_MESSAGE = ListVerificationdelogin[0].SL_MESSAGE;

                ListPlancomptable.Add(CLSPlancomptable);

                return ListPlancomptable;

            }
            else
            {
                // Every required input is present from here on. Any exception inside the try is
                // turned into a single FALSE item, including one raised while reading
                // configuration or during the session check. The finally block also runs on the
                // early return after a failed session check.
                try
                {
                    //Initialisation des objets OE
                    clsObjetEnvoi.OE_D = ConfigurationManager.AppSettings["OE_D"];
                    // The two configuration values are then used as clsDonnee's encryption key and
                    // user; both are assigned before pvgDemarrerTransaction is called.
                    clsObjetEnvoi.OE_X = ConfigurationManager.AppSettings["OE_X"];

                    //Cryptage de la chaine de connexion
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    //Alimenter la variable par le code utilisateur
                    clsDonnee.vogUtilisateur = clsObjetEnvoi.OE_X;
                    // Opens the transaction that the finally block closes; it is started before
                    // the session check, so both the check and the query are called after it.
                    clsDonnee.pvgDemarrerTransaction();
                    //CONNEXION A LA BASE DE DONNEES
                    //Creation d'un objet de la classe BLL
                    clsTontinewebWSBLL WSBLL = new clsTontinewebWSBLL();

                    //Validation du login
                    ListVerificationdelogin = WSBLL.pvgValidationdelaCledeSession(clsDonnee, LG_CODELANGUE, SL_LOGIN, SL_MOTDEPASSE, SL_CLESESSION, SL_VERSIONAPK, "03");

                    // A failed check is recognized only when the list is non-empty and its first
                    // SL_RESULTAT is exactly the string FALSE; an empty list lets the query go
                    // ahead.
                    if (ListVerificationdelogin.Count > 0 && ListVerificationdelogin[0].SL_RESULTAT == "FALSE")
                    {
                        CLSPlancomptable.SL_CODEMESSAGE = ListVerificationdelogin[0].SL_CODEMESSAGE;
                        CLSPlancomptable.SL_RESULTAT = ListVerificationdelogin[0].SL_RESULTAT;
                        CLSPlancomptable.SL_MESSAGE = ListVerificationdelogin[0].SL_MESSAGE;

                        ListPlancomptable.Add(CLSPlancomptable);

                        return ListPlancomptable;
                    }

                    // Positional parameters for the BLL query: the fixed first value, the
                    // requested account number, then the fixed third value. PL_NUMCOMPTE may be
                    // null or empty here because it is never validated.
                    clsObjetEnvoi.OE_PARAM = new string[] { vpcodecompteterminal, PL_NUMCOMPTE, vplettrageterminal };

                    DataSet vodsPlancomptable = new DataSet();

                    //Appel de la méthode
                    vodsPlancomptable = WSBLL.pvgChargerDansDataSetPlancomptable(clsDonnee, clsObjetEnvoi);

                    // Only the first table of the returned DataSet is read, so the BLL must return
                    // at least one table.
                    if (vodsPlancomptable.Tables[0].Rows.Count > 0)
                    {
                        foreach (DataRow row in vodsPlancomptable.Tables[0].Rows)
                        {
                            // Each row gets its own object so list items share no state. The PL_
                            // columns go through ToString, which turns a DBNull value into an
                            // empty string.
                            CLSPlancomptable = new clsPlancomptable();
                            CLSPlancomptable.PL_CODENUMCOMPTE = row["PL_CODENUMCOMPTE"].ToString();
                            CLSPlancomptable.PL_NUMCOMPTE = row["PL_NUMCOMPTE"].ToString();
                            CLSPlancomptable.PL_LIBELLE = row["PL_LIBELLE"].ToString();
                            // Success fields are set on every row. For example, three rows give
                            // three items, each with code 00 and result TRUE.
                            CLSPlancomptable.SL_CODEMESSAGE = "00";
                            CLSPlancomptable.SL_RESULTAT = "TRUE";
                            CLSPlancomptable.SL_MESSAGE = "Opération réalisée avec succès !!!";

                            ListPlancomptable.Add(CLSPlancomptable);
                        }
                    }
                    else
                    {
                        // An empty first table yields exactly one item with code 99 and result
                        // FALSE, reusing the object created at the top of the method.
                        CLSPlancomptable.SL_CODEMESSAGE = "99";
                        CLSPlancomptable.SL_RESULTAT = "FALSE";
                        CLSPlancomptable.SL_MESSAGE = "Aucun enregistrement trouvé !!!";

                        ListPlancomptable.Add(CLSPlancomptable);
                    }
                }
                catch (SqlException ex)
                {
                    // The whole list is replaced, so any items added for earlier rows are dropped.
                    // The client receives one FALSE item whose SL_CODEMESSAGE is not assigned.
                    clsObjetRetour.SetValueMessage(false, ex.Message);
                    CLSPlancomptable = new clsPlancomptable();
                    CLSPlancomptable.SL_RESULTAT = "FALSE";
                    CLSPlancomptable.SL_MESSAGE = ex.Message;
                    ListPlancomptable = new List<clsPlancomptable> { CLSPlancomptable };
                }
                catch (Exception ex)
                {
                    // Any other failure is handled the same way as a SQL error, so the two differ
                    // only by the message text returned.
                    clsObjetRetour.SetValueMessage(false, ex.Message);
                    CLSPlancomptable = new clsPlancomptable();
                    CLSPlancomptable.SL_RESULTAT = "FALSE";
                    CLSPlancomptable.SL_MESSAGE = ex.Message;
                    ListPlancomptable = new List<clsPlancomptable> { CLSPlancomptable };
                }
                finally
                {
                    // Runs on every exit from the try. That includes the early return after a
                    // failed session check and an exception thrown before pvgDemarrerTransaction.
                    // The argument is the negation of OR_BOOLEEN, into which the catch blocks pass
                    // false through SetValueMessage.
                    clsDonnee.pvgTerminerTransaction(!clsObjetRetour.OR_BOOLEEN);
                }

                // Returns the row items, the single no-record item or the single exception item,
                // depending on which path the try block took.
                return ListPlancomptable;
            }
        }

        /// <summary>
        /// Méthode faisant appel à cette méthode: pvgTableLabelSchemacomptable(clsDonnee clsDonnee, clsObjetEnvoi OE)
        /// </summary>
        /// <param name="DATEJOURNEE">Date du jour</param>
        /// <param name="AG_CODEAGENCE">Code de l'agence</param>
        /// <param name="TS_CODETYPESCHEMACOMPTABLE">Code du type du schema comptable </param>
        /// <param name="SL_LOGIN">Login de l'utilisateur</param>
        /// <param name="SL_MOTDEPASSE">Mot de passe de l'utilisateur</param>
        /// <param name="SL_CLESESSION">Numero de session</param>
        /// <param name="SL_VERSIONAPK">Code de la version de l'APK</param>
        /// <param name="LG_CODELANGUE">Code de langue</param>
        /// <param name="OS_MACADRESSE">Mac Adresse de la machine</param>
        /// <returns></returns>
        public clsSchemacomptable pvgTableLabelSchemacomptable(string DATEJOURNEE, string AG_CODEAGENCE, string TS_CODETYPESCHEMACOMPTABLE, string SL_LOGIN,
                                                               string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK,
                                                               string LG_CODELANGUE, string OS_MACADRESSE)
        {
            clsObjetRetour clsObjetRetour = new clsObjetRetour();
            clsObjetEnvoi clsObjetEnvoi = new clsObjetEnvoi();

            // The list only collects the one result, so each branch can return its first element;
            // the method itself returns a single clsSchemacomptable.
            List<clsSchemacomptable> ListSchemacomptable = new List<clsSchemacomptable>();
            clsSchemacomptable CLSSchemacomptable = new clsSchemacomptable();

            List<clsMiccomptewebResultat> ListVerificationdelogin = new List<clsMiccomptewebResultat>();

            // Same validation order as the chart-of-accounts operation, with
            // TS_CODETYPESCHEMACOMPTABLE checked right after the agency. The first null or empty
            // value decides the returned message.
            if (string.IsNullOrEmpty(AG_CODEAGENCE))
            {
                clsTontinewebWSBLL WSBLL = new clsTontinewebWSBLL();
                //Cryptage de la chaine de connexion
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;

                //Recuperation du message d'erreur
                ListVerificationdelogin = WSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0074", "01");

                CLSSchemacomptable.SL_CODEMESSAGE = ListVerificationdelogin[0].SL_CODEMESSAGE;
                CLSSchemacomptable.SL_RESULTAT = ListVerificationdelogin[0].SL_RESULTAT;
                CLSSchemacomptable.SL_MESSAGE = ListVerificationdelogin[0].SL_MESSAGE;

                ListSchemacomptable.Add(CLSSchemacomptable);

                return ListSchemacomptable[0];

            }
            else if (string.IsNullOrEmpty(TS_CODETYPESCHEMACOMPTABLE))
            {
                clsTontinewebWSBLL WSBLL = new clsTontinewebWSBLL();
                //Cryptage de la chaine de connexion
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;

                //Recuperation du message d'erreur
                ListVerificationdelogin = WSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0074", "01");

                // A missing scheme type reuses the MSB0074 lookup for its code and result flag,
                // but the message text is replaced with a fixed French sentence.
                CLSSchemacomptable.SL_CODEMESSAGE = ListVerificationdelogin[0].SL_CODEMESSAGE;
                CLSSchemacomptable.SL_RESULTAT = ListVerificationdelogin[0].SL_RESULTAT;
                CLSSchemacomptable.SL_MESSAGE = "Le code du type schema comptable est obligatoire !!!";

                ListSchemacomptable.Add(CLSSchemacomptable);

                return ListSchemacomptable[0];
            }
            else if (string.IsNullOrEmpty(LG_CODELANGUE))
            {
                // Reached only with a null or empty language code, which is still passed on to the
                // message lookup.
                clsTontinewebWSBLL WSBLL = new clsTontinewebWSBLL();
                //Cryptage de la chaine de connexion
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;

                //Recuperation du message d'erreur
                ListVerificationdelogin = WSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0255", "01");

                CLSSchemacomptable.SL_CODEMESSAGE = ListVerificationdelogin[0].SL_CODEMESSAGE;
                CLSSchemacomptable.SL_RESULTAT = ListVerificationdelogin[0].SL_RESULTAT;
                CLSSchemacomptable.SL_MESSAGE = ListVerificationdelogin[0].SL_MESSAGE;

                ListSchemacomptable.Add(CLSSchemacomptable);

                return ListSchemacomptable[0];
            }
            else if (string.IsNullOrEmpty(OS_MACADRESSE))
            {
                clsTontinewebWSBLL WSBLL = new clsTontinewebWSBLL();
                //Cryptage de la chaine de connexion
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;

                //Recuperation du message d'erreur
                ListVerificationdelogin = WSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0241", "01");

                CLSSchemacomptable.SL_CODEMESSAGE = ListVerificationdelogin[0].SL_CODEMESSAGE;
                CLSSchemacomptable.SL_RESULTAT = ListVerificationdelogin[0].SL_RESULTAT;
                CLSSchemacomptable.SL_MESSAGE = ListVerificationdelogin[0].SL_MESSAGE;

                ListSchemacomptable.Add(CLSSchemacomptable);

                return ListSchemacomptable[0];
            }
            else if (string.IsNullOrEmpty(SL_VERSIONAPK))
            {
                // A missing APK version returns message code MSB0001, as in the first operation.
                clsTontinewebWSBLL WSBLL = new clsTontinewebWSBLL();
                //Cryptage de la chaine de connexion
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;

                //Recuperation du message d'erreur
                ListVerificationdelogin = WSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0001", "01");

                CLSSchemacomptable.SL_CODEMESSAGE = ListVerificationdelogin[0].SL_CODEMESSAGE;
                CLSSchemacomptable.SL_RESULTAT = ListVerificationdelogin[0].SL_RESULTAT;
                CLSSchemacomptable.SL_MESSAGE = ListVerificationdelogin[0].SL_MESSAGE;

                ListSchemacomptable.Add(CLSSchemacomptable);

                return ListSchemacomptable[0];
            }
            else if (string.IsNullOrEmpty(SL_LOGIN))
            {
                // Login, password and session key are checked in that order, with codes MSB0003,
                // MSB0004 and MSB0005.
                clsTontinewebWSBLL WSBLL = new clsTontinewebWSBLL();
                //Cryptage de la chaine de connexion
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;

                //Recuperation du message d'erreur
                ListVerificationdelogin = WSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0003", "01");

                CLSSchemacomptable.SL_CODEMESSAGE = ListVerificationdelogin[0].SL_CODEMESSAGE;
                CLSSchemacomptable.SL_RESULTAT = ListVerificationdelogin[0].SL_RESULTAT;
                CLSSchemacomptable.SL_MESSAGE = ListVerificationdelogin[0].SL_MESSAGE;

                ListSchemacomptable.Add(CLSSchemacomptable);

                return ListSchemacomptable[0];
            }
            else if (string.IsNullOrEmpty(SL_MOTDEPASSE))
            {
                clsTontinewebWSBLL WSBLL = new clsTontinewebWSBLL();
                //Cryptage de la chaine de connexion
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;

                //Recuperation du message d'erreur
                ListVerificationdelogin = WSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0004", "01");

                CLSSchemacomptable.SL_CODEMESSAGE = ListVerificationdelogin[0].SL_CODEMESSAGE;
                CLSSchemacomptable.SL_RESULTAT = ListVerificationdelogin[0].SL_RESULTAT;
                CLSSchemacomptable.SL_MESSAGE = ListVerificationdelogin[0].SL_MESSAGE;

                ListSchemacomptable.Add(CLSSchemacomptable);

                return ListSchemacomptable[0];
            }
            else if (string.IsNullOrEmpty(SL_CLESESSION))
            {
                clsTontinewebWSBLL WSBLL = new clsTontinewebWSBLL();
                //Cryptage de la chaine de connexion
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;

                //Recuperation du message d'erreur
                ListVerificationdelogin = WSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0005", "01");

                CLSSchemacomptable.SL_CODEMESSAGE = ListVerificationdelogin[0].SL_CODEMESSAGE;
                CLSSchemacomptable.SL_RESULTAT = ListVerificationdelogin[0].SL_RESULTAT;
                CLSSchemacomptable.SL_MESSAGE = ListVerificationdelogin[0].SL_MESSAGE;

                ListSchemacomptable.Add(CLSSchemacomptable);

                return ListSchemacomptable[0];
            }
            else
            {
                // Mirrors the first operation's try block: configuration is read, the transaction
                // is opened and the session is validated before the query, and every exception is
                // caught below.
                try
                {
                    //Initialisation des objets OE
                    clsObjetEnvoi.OE_D = ConfigurationManager.AppSettings["OE_D"];
                    clsObjetEnvoi.OE_X = ConfigurationManager.AppSettings["OE_X"];

                    //Cryptage de la chaine de connexion
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    //Alimenter la variable par le code utilisateur
                    clsDonnee.vogUtilisateur = clsObjetEnvoi.OE_X;
                    // Started after clsDonnee's key and user are assigned; the finally block ends
                    // it on every path out of the try.
                    clsDonnee.pvgDemarrerTransaction();
                    //CONNEXION A LA BASE DE DONNEES
                    //Creation d'un objet de la classe BLL
                    clsTontinewebWSBLL WSBLL = new clsTontinewebWSBLL();

                    //Validation du login
                    ListVerificationdelogin = WSBLL.pvgValidationdelaCledeSession(clsDonnee, LG_CODELANGUE, SL_LOGIN, SL_MOTDEPASSE, SL_CLESESSION, SL_VERSIONAPK, "03");

                    // Only a non-empty result whose first SL_RESULTAT equals FALSE stops the call.
                    // The return inside the try still passes through the finally block.
                    if (ListVerificationdelogin.Count > 0 && ListVerificationdelogin[0].SL_RESULTAT == "FALSE")
                    {
                        CLSSchemacomptable.SL_CODEMESSAGE = ListVerificationdelogin[0].SL_CODEMESSAGE;
                        CLSSchemacomptable.SL_RESULTAT = ListVerificationdelogin[0].SL_RESULTAT;
                        CLSSchemacomptable.SL_MESSAGE = ListVerificationdelogin[0].SL_MESSAGE;

                        ListSchemacomptable.Add(CLSSchemacomptable);

                        return ListSchemacomptable[0];
                    }

                    // The scheme type code is the only query parameter passed to the BLL.
                    clsObjetEnvoi.OE_PARAM = new string[] { TS_CODETYPESCHEMACOMPTABLE };


                    // This instance is replaced by the BLL result on the next call.
                    CLSSchemacomptable = new clsSchemacomptable();

                    //Appel de la méthode
                    CLSSchemacomptable = WSBLL.pvgTableLabelSchemacomptable(clsDonnee, clsObjetEnvoi);

                    // Adding the result is the last step of the try, so the list is non-empty only
                    // when the BLL call returned normally.
                    ListSchemacomptable.Add(CLSSchemacomptable);
                    
                }
                catch (SqlException ex)
                {
                    // Unlike the first operation, the catch blocks leave the list untouched; the
                    // FALSE object built here is what the final return falls back to.
                    clsObjetRetour.SetValueMessage(false, ex.Message);
                    CLSSchemacomptable = new clsSchemacomptable();
                    CLSSchemacomptable.SL_RESULTAT = "FALSE";
                    CLSSchemacomptable.SL_MESSAGE = ex.Message;
                }
                catch (Exception ex)
                {
                    // Any other failure gets the same FALSE object with the exception message and
                    // no message code.
                    clsObjetRetour.SetValueMessage(false, ex.Message);
                    CLSSchemacomptable = new clsSchemacomptable();
                    CLSSchemacomptable.SL_RESULTAT = "FALSE";
                    CLSSchemacomptable.SL_MESSAGE = ex.Message;
                }
                finally
                {
                    // Ends the transaction with the negation of OR_BOOLEEN, on the success path,
                    // after a failed session check and after any caught exception.
                    clsDonnee.pvgTerminerTransaction(!clsObjetRetour.OR_BOOLEEN);
                }

                // Returns the BLL result when the try completed, otherwise the FALSE object from a
                // catch block. Early returns from the validation branches never reach this line.
                return ListSchemacomptable.Count > 0 ? ListSchemacomptable[0] : CLSSchemacomptable;
            }
        }

        #endregion
    }
}
