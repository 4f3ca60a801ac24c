/*
 * Serves four list lookups for a mobile client: sexes, a saver's cards, the cities of a country
 * and the sales points of an agency. Each returns a list whose items also carry a result flag, a
 * message code and a message text. Every method first checks its string inputs in a fixed order;
 * at the first empty one it returns a single status item built by pvgMobileSystemeException from a
 * fixed message code. When all inputs are present, it loads OE_D and OE_X from the application
 * settings into clsDonnee, starts a transaction and validates the session through
 * pvgValidationdelaCledeSession before asking the business layer for data. clsDonnee is not local
 * to any method, so each call rewrites its key and user before use, and pvgTerminerTransaction is
 * called in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;

using TontineMobile.WSBLL;
using TontineMobile.BOJ;

namespace TontineMobile.WCF
{
    public partial class TontinewebClasse : ITontinewebClasse
    {
        /// <summary>
        /// Returns the sex list for a combo box. Inputs are checked in this order: LG_CODELANGUE,
        /// OS_MACADRESSE, SL_VERSIONAPK, SL_LOGIN, SL_MOTDEPASSE, SL_CLESESSION. Only the first
        /// empty one is reported, so a request with both login and password empty gets MSB0003
        /// alone. String.IsNullOrEmpty treats null and "" alike.
        /// </summary>
        public List<clsSexe> pvgChargerDansDataSetPourComboSexe(string DATEJOURNEE, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string LG_CODELANGUE, string OS_MACADRESSE)
        {
            // objRetour records the failure state that the finally block turns into the argument
            // of pvgTerminerTransaction; in this method only the catch blocks change it.
            clsObjetRetour objRetour = new clsObjetRetour();
            // objEnvoi carries the OE_D key and the OE_X user; its values are read from
            // configuration only in the final branch.
            clsObjetEnvoi objEnvoi = new clsObjetEnvoi();

            // Every path returns this list or a list that replaces it; each early exit adds
            // exactly one status item.
            List<clsSexe> LstclsSexe = new List<clsSexe>();
            // The same instance serves every status reply; on success it is dropped because the
            // business layer's list replaces the local one.
            clsSexe objclsSexe = new clsSexe();

            // Holds the result of the message lookup or of the session check; the code below reads
            // only its first entry.
            List<clsMiccomptewebResultat> lstclsMiccomptewebResultat = new List<clsMiccomptewebResultat>();

            // The language code is checked first; the lookup still receives LG_CODELANGUE exactly
            // as passed, together with code MSB0255 and "01".
            if (String.IsNullOrEmpty(LG_CODELANGUE))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                // Puts the key on clsDonnee before the lookup, because pvgMobileSystemeException
                // is handed clsDonnee.
                clsDonnee.vogCleCryptage = objEnvoi.OE_D;
                lstclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0255", "01");

                // The reply copies the first entry's code, result and message as they are, so the
                // client sees whatever the lookup returned for MSB0255.
                objclsSexe.SL_CODEMESSAGE = lstclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                objclsSexe.SL_RESULTAT = lstclsMiccomptewebResultat[0].SL_RESULTAT;
                objclsSexe.SL_MESSAGE = lstclsMiccomptewebResultat[0].SL_MESSAGE;
                LstclsSexe.Add(objclsSexe);

                // Returns before any transaction is started, so pvgTerminerTransaction is not
                // called on this path.
                return LstclsSexe;
            }
            else if (String.IsNullOrEmpty(OS_MACADRESSE))
            {

                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = objEnvoi.OE_D;
                // MSB0241 is reported when the MAC address is empty; the language has already
                // passed its check at this point.
                lstclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0241", "01");

                objclsSexe.SL_CODEMESSAGE = lstclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                objclsSexe.SL_RESULTAT = lstclsMiccomptewebResultat[0].SL_RESULTAT;
                objclsSexe.SL_MESSAGE = lstclsMiccomptewebResultat[0].SL_MESSAGE;
                LstclsSexe.Add(objclsSexe);

                return LstclsSexe;
            }
            else if (String.IsNullOrEmpty(SL_VERSIONAPK))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = objEnvoi.OE_D;
                // The version check comes before the credentials, so an empty APK version hides
                // empty login fields.
                lstclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0001", "01");

                objclsSexe.SL_CODEMESSAGE = lstclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                objclsSexe.SL_RESULTAT = lstclsMiccomptewebResultat[0].SL_RESULTAT;
                objclsSexe.SL_MESSAGE = lstclsMiccomptewebResultat[0].SL_MESSAGE;
                LstclsSexe.Add(objclsSexe);

                return LstclsSexe;
            }
            else if (String.IsNullOrEmpty(SL_LOGIN))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = objEnvoi.OE_D;
                // MSB0003 is reported for an empty login.
                lstclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0003", "01");

                objclsSexe.SL_CODEMESSAGE = lstclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                objclsSexe.SL_RESULTAT = lstclsMiccomptewebResultat[0].SL_RESULTAT;
                objclsSexe.SL_MESSAGE = lstclsMiccomptewebResultat[0].SL_MESSAGE;
                LstclsSexe.Add(objclsSexe);

                return LstclsSexe;
            }
            else if (String.IsNullOrEmpty(SL_MOTDEPASSE))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = objEnvoi.OE_D;
                // MSB0004 is reported for an empty password; this branch is reached only when the
                // login is present.
                lstclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0004", "01");

                objclsSexe.SL_CODEMESSAGE = lstclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                objclsSexe.SL_RESULTAT = lstclsMiccomptewebResultat[0].SL_RESULTAT;
                objclsSexe.SL_MESSAGE = lstclsMiccomptewebResultat[0].SL_MESSAGE;
                LstclsSexe.Add(objclsSexe);

                return LstclsSexe;
            }
            else if (String.IsNullOrEmpty(SL_CLESESSION))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = objEnvoi.OE_D;
                // MSB0005 is reported for an empty session key; this is the last required-field
                // check before any database work.
                lstclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0005", "01");

                objclsSexe.SL_CODEMESSAGE = lstclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                objclsSexe.SL_RESULTAT = lstclsMiccomptewebResultat[0].SL_RESULTAT;
                objclsSexe.SL_MESSAGE = lstclsMiccomptewebResultat[0].SL_MESSAGE;
                LstclsSexe.Add(objclsSexe);

                return LstclsSexe;
            }
            else
            {
                // All six inputs are non-empty here. The session check and the data load both run
                // inside try, so the catch blocks and the finally block cover them.
                try
                {
                    // The key and the user come from the OE_D and OE_X application settings;
                    // AppSettings gives null for a key that is not configured.
                    objEnvoi.OE_D = ConfigurationManager.AppSettings["OE_D"];
                    objEnvoi.OE_X = ConfigurationManager.AppSettings["OE_X"];

                    // Both values go onto clsDonnee before pvgDemarrerTransaction, so they are
                    // already set when the connection is created.
                    clsDonnee.vogCleCryptage = objEnvoi.OE_D; // clé de cryptage choisie par l'utilisateur
                    clsDonnee.vogUtilisateur = objEnvoi.OE_X; // utilisateur 
                    clsDonnee.pvgDemarrerTransaction(); // création connexion

                    // The session is validated after the transaction starts, with the four
                    // credentials and "03" as the last argument; the outcome decides whether any
                    // data is loaded.
                    lstclsMiccomptewebResultat = clsTontinewebWSBLL.pvgValidationdelaCledeSession(clsDonnee, LG_CODELANGUE, SL_LOGIN, SL_MOTDEPASSE, SL_CLESESSION, SL_VERSIONAPK, "03");
                    // The session counts as invalid in three cases: a null result, an empty list,
                    // or a first entry whose SL_RESULTAT is anything but exactly "TRUE". The
                    // comparison is case-sensitive, so "true" also fails.
                    if (lstclsMiccomptewebResultat == null || lstclsMiccomptewebResultat.Count == 0 || lstclsMiccomptewebResultat[0].SL_RESULTAT != "TRUE")
                    {
                        // The code and message are copied only when an entry exists; for a null or
                        // empty result the item keeps the values a new clsSexe starts with.
                        if (lstclsMiccomptewebResultat != null && lstclsMiccomptewebResultat.Count > 0)
                        {
                            objclsSexe.SL_CODEMESSAGE = lstclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                            objclsSexe.SL_MESSAGE = lstclsMiccomptewebResultat[0].SL_MESSAGE;
                        }
                        // The result is forced to "FALSE" whatever validation returned; for
                        // example, an entry with SL_RESULTAT "NON" is still sent as "FALSE".
                        objclsSexe.SL_RESULTAT = "FALSE";
                        LstclsSexe.Add(objclsSexe);
                    }
                    else
                    {
                        // On a valid session the business layer's list replaces the local one, so
                        // its items and their status fields reach the client as returned.
                        LstclsSexe = clsTontinewebWSBLL.pvgChargerDansDataSetPourComboSexe(clsDonnee, LG_CODELANGUE);
                    }
                }
                catch (System.Data.SqlClient.SqlException ex)
                {
                    // The database exception is caught before the general handler. Both handlers
                    // mark objRetour as failed and reply with one FALSE item carrying the
                    // exception text, which discards any list built so far.
                    objRetour.SetValueMessage(false, ex.Message);
                    LstclsSexe = new List<clsSexe> { new clsSexe { SL_RESULTAT = "FALSE", SL_MESSAGE = ex.Message } };
                }
                catch (Exception ex)
                {
                    // Any other exception, including one thrown by pvgDemarrerTransaction itself,
                    // gets the same one-item FALSE reply.
                    objRetour.SetValueMessage(false, ex.Message);
                    LstclsSexe = new List<clsSexe> { new clsSexe { SL_RESULTAT = "FALSE", SL_MESSAGE = ex.Message } };
                }

                finally
                {
                    //Fermeture de toutes les connexions
                    clsDonnee.pvgTerminerTransaction(!objRetour.OR_BOOLEEN);
                }

                // By this point the finally block has called pvgTerminerTransaction with the
                // negation of objRetour.OR_BOOLEEN.
                return LstclsSexe;
            }
        }

        /// <summary>
        /// Returns a saver's cards for a combo box. The flow matches the sex list, with a saver
        /// check placed before the language check; the saver id and TYPEOPERATION are passed on to
        /// the business layer.
        /// </summary>
        public List<clsTontineCarte> pvgChargerDansDataSetPourComboCartes(string EJ_IDEPARGNANTJOURNALIER, string TYPEOPERATION, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string LG_CODELANGUE, string OS_MACADRESSE)
        {
            // objRetour is changed only in the catch blocks, and the finally block reads it.
            clsObjetRetour objRetour = new clsObjetRetour();
            clsObjetEnvoi objEnvoi = new clsObjetEnvoi();

            List<clsTontineCarte> LstclsTontineCarte = new List<clsTontineCarte>();
            clsTontineCarte objclsTontineCarte = new clsTontineCarte();

            List<clsMiccomptewebResultat> lstclsMiccomptewebResultat = new List<clsMiccomptewebResultat>();

            // The saver id may be empty only when TYPEOPERATION is exactly "02". For example, ("",
            // "01") stops here, while ("", "02") goes on to the language check; a null
            // TYPEOPERATION also stops here because it differs from "02".
            if (String.IsNullOrEmpty(EJ_IDEPARGNANTJOURNALIER) && (TYPEOPERATION != "02"))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = objEnvoi.OE_D;
                // This branch uses the MSB0255 lookup only for the code and result fields; the
                // message is replaced below.
                lstclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0255", "01");

                objclsTontineCarte.SL_CODEMESSAGE = lstclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                objclsTontineCarte.SL_RESULTAT = lstclsMiccomptewebResultat[0].SL_RESULTAT;
                // A fixed saver-required text replaces the lookup's message, so the client
                // receives that text together with the code returned for MSB0255.
                objclsTontineCarte.SL_MESSAGE = "Le code de l'épargnant est obligatoire !!!";
                LstclsTontineCarte.Add(objclsTontineCarte);

                return LstclsTontineCarte;
            }
            else if (String.IsNullOrEmpty(LG_CODELANGUE))
            {
                // The language is checked second here. Because the saver check runs first, a
                // request with no language, no saver id and a type other than "02" gets the saver
                // message.
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = objEnvoi.OE_D;
                lstclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0255", "01");

                objclsTontineCarte.SL_CODEMESSAGE = lstclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                objclsTontineCarte.SL_RESULTAT = lstclsMiccomptewebResultat[0].SL_RESULTAT;
                objclsTontineCarte.SL_MESSAGE = lstclsMiccomptewebResultat[0].SL_MESSAGE;
                LstclsTontineCarte.Add(objclsTontineCarte);

                return LstclsTontineCarte;
            }
            else if (String.IsNullOrEmpty(OS_MACADRESSE))
            {

                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = objEnvoi.OE_D;
                // MSB0241 is reported for an empty MAC address.
                lstclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0241", "01");

                objclsTontineCarte.SL_CODEMESSAGE = lstclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                objclsTontineCarte.SL_RESULTAT = lstclsMiccomptewebResultat[0].SL_RESULTAT;
                objclsTontineCarte.SL_MESSAGE = lstclsMiccomptewebResultat[0].SL_MESSAGE;
                LstclsTontineCarte.Add(objclsTontineCarte);

                return LstclsTontineCarte;
            }
            else if (String.IsNullOrEmpty(SL_VERSIONAPK))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = objEnvoi.OE_D;
                // MSB0001 is reported for an empty APK version.
                lstclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0001", "01");

                objclsTontineCarte.SL_CODEMESSAGE = lstclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                objclsTontineCarte.SL_RESULTAT = lstclsMiccomptewebResultat[0].SL_RESULTAT;
                objclsTontineCarte.SL_MESSAGE = lstclsMiccomptewebResultat[0].SL_MESSAGE;
                LstclsTontineCarte.Add(objclsTontineCarte);

                return LstclsTontineCarte;
            }
            else if (String.IsNullOrEmpty(SL_LOGIN))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = objEnvoi.OE_D;
                // MSB0003 is reported for an empty login.
                lstclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0003", "01");

                objclsTontineCarte.SL_CODEMESSAGE = lstclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                objclsTontineCarte.SL_RESULTAT = lstclsMiccomptewebResultat[0].SL_RESULTAT;
                objclsTontineCarte.SL_MESSAGE = lstclsMiccomptewebResultat[0].SL_MESSAGE;
                LstclsTontineCarte.Add(objclsTontineCarte);

                return LstclsTontineCarte;
            }
            else if (String.IsNullOrEmpty(SL_MOTDEPASSE))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = objEnvoi.OE_D;
                // MSB0004 is reported for an empty password.
                lstclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0004", "01");

                objclsTontineCarte.SL_CODEMESSAGE = lstclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                objclsTontineCarte.SL_RESULTAT = lstclsMiccomptewebResultat[0].SL_RESULTAT;
                objclsTontineCarte.SL_MESSAGE = lstclsMiccomptewebResultat[0].SL_MESSAGE;
                LstclsTontineCarte.Add(objclsTontineCarte);

                return LstclsTontineCarte;
            }
            else if (String.IsNullOrEmpty(SL_CLESESSION))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = objEnvoi.OE_D;
                // MSB0005 is reported for an empty session key.
                lstclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0005", "01");

                objclsTontineCarte.SL_CODEMESSAGE = lstclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                objclsTontineCarte.SL_RESULTAT = lstclsMiccomptewebResultat[0].SL_RESULTAT;
                objclsTontineCarte.SL_MESSAGE = lstclsMiccomptewebResultat[0].SL_MESSAGE;
                LstclsTontineCarte.Add(objclsTontineCarte);

                return LstclsTontineCarte;
            }
            else
            {
                // The try, the session check and the finally block follow the same pattern as the
                // sex list.
                try
                {
                    // Configuration is read on each call, so the key and user are reloaded every
                    // time the method runs.
                    objEnvoi.OE_D = ConfigurationManager.AppSettings["OE_D"];
                    objEnvoi.OE_X = ConfigurationManager.AppSettings["OE_X"];

                    clsDonnee.vogCleCryptage = objEnvoi.OE_D; // clé de cryptage choisie par l'utilisateur
                    clsDonnee.vogUtilisateur = objEnvoi.OE_X; // utilisateur 
                    clsDonnee.pvgDemarrerTransaction(); // création connexion

                    // The same "03" argument is used for session validation as in the other
                    // lookups here.
                    lstclsMiccomptewebResultat = clsTontinewebWSBLL.pvgValidationdelaCledeSession(clsDonnee, LG_CODELANGUE, SL_LOGIN, SL_MOTDEPASSE, SL_CLESESSION, SL_VERSIONAPK, "03");
                    // Failure is tested the same way as above: null, empty, or a first result
                    // other than "TRUE".
                    if (lstclsMiccomptewebResultat == null || lstclsMiccomptewebResultat.Count == 0 || lstclsMiccomptewebResultat[0].SL_RESULTAT != "TRUE")
                    {
                        if (lstclsMiccomptewebResultat != null && lstclsMiccomptewebResultat.Count > 0)
                        {
                            objclsTontineCarte.SL_CODEMESSAGE = lstclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                            objclsTontineCarte.SL_MESSAGE = lstclsMiccomptewebResultat[0].SL_MESSAGE;
                        }
                        // Whatever validation returned, the reply is marked "FALSE".
                        objclsTontineCarte.SL_RESULTAT = "FALSE";
                        LstclsTontineCarte.Add(objclsTontineCarte);
                    }
                    else
                    {
                        // When TYPEOPERATION is "02" the saver id may be empty here; it is passed
                        // as received, after the language and before the operation type.
                        LstclsTontineCarte = clsTontinewebWSBLL.pvgChargerDansDataSetPourComboCartes(clsDonnee, EJ_IDEPARGNANTJOURNALIER, LG_CODELANGUE, TYPEOPERATION);
                    }
                }
                catch (System.Data.SqlClient.SqlException ex)
                {
                    // The database error text becomes the message of the single FALSE item.
                    objRetour.SetValueMessage(false, ex.Message);
                    LstclsTontineCarte = new List<clsTontineCarte> { new clsTontineCarte { SL_RESULTAT = "FALSE", SL_MESSAGE = ex.Message } };
                }
                catch (Exception ex)
                {
                    // Other exceptions are handled identically, and the finally block still ends
                    // the transaction.
                    objRetour.SetValueMessage(false, ex.Message);
                    LstclsTontineCarte = new List<clsTontineCarte> { new clsTontineCarte { SL_RESULTAT = "FALSE", SL_MESSAGE = ex.Message } };
                }

                finally
                {
                    //Fermeture de toutes les connexions
                    clsDonnee.pvgTerminerTransaction(!objRetour.OR_BOOLEEN);
                }

                // Either the business layer's list, a single FALSE item from the session check, or
                // a single exception item.
                return LstclsTontineCarte;
            }
        }

        /// <summary>
        /// Returns the cities of a country. PY_CODEPAYS is optional: it is not among the validated
        /// fields and is normalised before use.
        /// </summary>
        public List<clsVille> pvgChargerDansDataSetPourComboVille(string DATEJOURNEE, string PY_CODEPAYS, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string LG_CODELANGUE, string OS_MACADRESSE)
        {
            clsObjetRetour objRetour = new clsObjetRetour();
            clsObjetEnvoi objEnvoi = new clsObjetEnvoi();

            List<clsVille> LstclsVille = new List<clsVille>();
            clsVille objclsVille = new clsVille();
            // A null country code becomes "", so the business layer never receives null for it;
            // the code is not checked in any other way.
            if (String.IsNullOrEmpty(PY_CODEPAYS)) PY_CODEPAYS = "";

            List<clsMiccomptewebResultat> lstclsMiccomptewebResultat = new List<clsMiccomptewebResultat>();

            // The validation order matches the sex list: language, MAC address, version, login,
            // password, session key.
            if (String.IsNullOrEmpty(LG_CODELANGUE))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = objEnvoi.OE_D;
                // MSB0255 is reported for an empty language code.
                lstclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0255", "01");

                objclsVille.SL_CODEMESSAGE = lstclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                objclsVille.SL_RESULTAT = lstclsMiccomptewebResultat[0].SL_RESULTAT;
                objclsVille.SL_MESSAGE = lstclsMiccomptewebResultat[0].SL_MESSAGE;
                LstclsVille.Add(objclsVille);

                return LstclsVille;
            }
            else if (String.IsNullOrEmpty(OS_MACADRESSE))
            {

                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = objEnvoi.OE_D;
                // MSB0241 is reported for an empty MAC address.
                lstclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0241", "01");

                objclsVille.SL_CODEMESSAGE = lstclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                objclsVille.SL_RESULTAT = lstclsMiccomptewebResultat[0].SL_RESULTAT;
                objclsVille.SL_MESSAGE = lstclsMiccomptewebResultat[0].SL_MESSAGE;
                LstclsVille.Add(objclsVille);

                return LstclsVille;
            }
            else if (String.IsNullOrEmpty(SL_VERSIONAPK))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = objEnvoi.OE_D;
                // MSB0001 is reported for an empty APK version.
                lstclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0001", "01");

                objclsVille.SL_CODEMESSAGE = lstclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                objclsVille.SL_RESULTAT = lstclsMiccomptewebResultat[0].SL_RESULTAT;
                objclsVille.SL_MESSAGE = lstclsMiccomptewebResultat[0].SL_MESSAGE;
                LstclsVille.Add(objclsVille);

                return LstclsVille;
            }
            else if (String.IsNullOrEmpty(SL_LOGIN))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = objEnvoi.OE_D;
                // MSB0003 is reported for an empty login.
                lstclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0003", "01");

                objclsVille.SL_CODEMESSAGE = lstclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                objclsVille.SL_RESULTAT = lstclsMiccomptewebResultat[0].SL_RESULTAT;
                objclsVille.SL_MESSAGE = lstclsMiccomptewebResultat[0].SL_MESSAGE;
                LstclsVille.Add(objclsVille);

                return LstclsVille;
            }
            else if (String.IsNullOrEmpty(SL_MOTDEPASSE))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = objEnvoi.OE_D;
                // MSB0004 is reported for an empty password.
                lstclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0004", "01");

                objclsVille.SL_CODEMESSAGE = lstclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                objclsVille.SL_RESULTAT = lstclsMiccomptewebResultat[0].SL_RESULTAT;
                objclsVille.SL_MESSAGE = lstclsMiccomptewebResultat[0].SL_MESSAGE;
                LstclsVille.Add(objclsVille);

                return LstclsVille;
            }
            else if (String.IsNullOrEmpty(SL_CLESESSION))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = objEnvoi.OE_D;
                // MSB0005 is reported for an empty session key.
                lstclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0005", "01");

                objclsVille.SL_CODEMESSAGE = lstclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                objclsVille.SL_RESULTAT = lstclsMiccomptewebResultat[0].SL_RESULTAT;
                objclsVille.SL_MESSAGE = lstclsMiccomptewebResultat[0].SL_MESSAGE;
                LstclsVille.Add(objclsVille);

                return LstclsVille;
            }
            else
            {
                // Database work starts only here, once every required field is present.
                try
                {
                    objEnvoi.OE_D = ConfigurationManager.AppSettings["OE_D"];
                    objEnvoi.OE_X = ConfigurationManager.AppSettings["OE_X"];

                    clsDonnee.vogCleCryptage = objEnvoi.OE_D; // clé de cryptage choisie par l'utilisateur
                    clsDonnee.vogUtilisateur = objEnvoi.OE_X; // utilisateur 
                    // The transaction starts before the business object is created, so any
                    // exception from it is handled by the catch blocks below.
                    clsDonnee.pvgDemarrerTransaction(); // création connexion

                    // This branch creates its own clsTontinewebWSBLL instance inside the try,
                    // after the transaction has started.
                    clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                    lstclsMiccomptewebResultat = clsTontinewebWSBLL.pvgValidationdelaCledeSession(clsDonnee, LG_CODELANGUE, SL_LOGIN, SL_MOTDEPASSE, SL_CLESESSION, SL_VERSIONAPK, "03");
                    // An empty or null validation result, or a first entry other than "TRUE",
                    // skips the data load.
                    if (lstclsMiccomptewebResultat == null || lstclsMiccomptewebResultat.Count == 0 || lstclsMiccomptewebResultat[0].SL_RESULTAT != "TRUE")
                    {
                        if (lstclsMiccomptewebResultat != null && lstclsMiccomptewebResultat.Count > 0)
                        {
                            objclsVille.SL_CODEMESSAGE = lstclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                            objclsVille.SL_MESSAGE = lstclsMiccomptewebResultat[0].SL_MESSAGE;
                        }
                        // The single reply item is sent as "FALSE", whatever validation returned.
                        objclsVille.SL_RESULTAT = "FALSE";
                        LstclsVille.Add(objclsVille);
                    }
                    else
                    {
                        // The country code goes after the language; with an empty input the
                        // business layer receives "" as set above.
                        LstclsVille = clsTontinewebWSBLL.pvgChargerDansDataSetPourComboVille(clsDonnee, LG_CODELANGUE, PY_CODEPAYS);
                    }
                }
                catch (System.Data.SqlClient.SqlException ex)
                {
                    // The database error becomes one FALSE item, replacing anything already in the
                    // list.
                    objRetour.SetValueMessage(false, ex.Message);
                    LstclsVille = new List<clsVille> { new clsVille { SL_RESULTAT = "FALSE", SL_MESSAGE = ex.Message } };
                }
                catch (Exception ex)
                {
                    // Any other failure is reported the same way, with objRetour marked as failed
                    // for the finally block.
                    objRetour.SetValueMessage(false, ex.Message);
                    LstclsVille = new List<clsVille> { new clsVille { SL_RESULTAT = "FALSE", SL_MESSAGE = ex.Message } };
                }

                finally
                {
                    //Fermeture de toutes les connexions
                    clsDonnee.pvgTerminerTransaction(!objRetour.OR_BOOLEEN);
                }

                // The finally block has already run by the time this value is returned.
                return LstclsVille;
            }
        }

        /// <summary>
        /// Returns the sales points of an agency. It adds an agency check after the MAC address
        /// check and, unlike the other three lookups, builds its reply from a DataSet row by row.
        /// </summary>
        public List<clsMicpointvente> pvgChargerDansDataSetPourComboPointVente(string DATEJOURNEE, string AG_CODEAGENCE, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string LG_CODELANGUE, string OS_MACADRESSE)
        {
            clsObjetRetour objRetour = new clsObjetRetour();
            clsObjetEnvoi objEnvoi = new clsObjetEnvoi();

            List<clsMicpointvente> LstclsMicpointvente = new List<clsMicpointvente>();
            clsMicpointvente objclsMicpointvente = new clsMicpointvente();

            // Holds the lookup or session validation result; only its first entry is read.
            List<clsMiccomptewebResultat> lstclsMiccomptewebResultat = new List<clsMiccomptewebResultat>();

            // The checks run in this order: language, MAC address, agency, version, login,
            // password, session key.
            if (String.IsNullOrEmpty(LG_CODELANGUE))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = objEnvoi.OE_D;
                lstclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0255", "01");

                objclsMicpointvente.SL_CODEMESSAGE = lstclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                objclsMicpointvente.SL_RESULTAT = lstclsMiccomptewebResultat[0].SL_RESULTAT;
                objclsMicpointvente.SL_MESSAGE = lstclsMiccomptewebResultat[0].SL_MESSAGE;
                LstclsMicpointvente.Add(objclsMicpointvente);

                return LstclsMicpointvente;
            }
            else if (String.IsNullOrEmpty(OS_MACADRESSE))
            {

                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = objEnvoi.OE_D;
                // MSB0241 is reported for an empty MAC address.
                lstclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0241", "01");

                objclsMicpointvente.SL_CODEMESSAGE = lstclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                objclsMicpointvente.SL_RESULTAT = lstclsMiccomptewebResultat[0].SL_RESULTAT;
                objclsMicpointvente.SL_MESSAGE = lstclsMiccomptewebResultat[0].SL_MESSAGE;
                LstclsMicpointvente.Add(objclsMicpointvente);

                return LstclsMicpointvente;
            }
            else if (String.IsNullOrEmpty(AG_CODEAGENCE))
            {

                // For an empty agency code, the MSB0241 lookup supplies only the code and result;
                // the message is replaced below.
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = objEnvoi.OE_D;
                lstclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0241", "01");

                objclsMicpointvente.SL_CODEMESSAGE = lstclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                objclsMicpointvente.SL_RESULTAT = lstclsMiccomptewebResultat[0].SL_RESULTAT;
                // A fixed agency-required text replaces the lookup's message, so this reply
                // differs from the MAC address reply only in its text.
                objclsMicpointvente.SL_MESSAGE = "L'agence est obligatoire !!!";
                LstclsMicpointvente.Add(objclsMicpointvente);

                return LstclsMicpointvente;
            }
            else if (String.IsNullOrEmpty(SL_VERSIONAPK))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = objEnvoi.OE_D;
                // MSB0001 is reported for an empty APK version.
                lstclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0001", "01");

                objclsMicpointvente.SL_CODEMESSAGE = lstclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                objclsMicpointvente.SL_RESULTAT = lstclsMiccomptewebResultat[0].SL_RESULTAT;
                objclsMicpointvente.SL_MESSAGE = lstclsMiccomptewebResultat[0].SL_MESSAGE;
                LstclsMicpointvente.Add(objclsMicpointvente);

                return LstclsMicpointvente;
            }
            else if (String.IsNullOrEmpty(SL_LOGIN))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = objEnvoi.OE_D;
                // MSB0003 is reported for an empty login.
                lstclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0003", "01");

                objclsMicpointvente.SL_CODEMESSAGE = lstclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                objclsMicpointvente.SL_RESULTAT = lstclsMiccomptewebResultat[0].SL_RESULTAT;
                objclsMicpointvente.SL_MESSAGE = lstclsMiccomptewebResultat[0].SL_MESSAGE;
                LstclsMicpointvente.Add(objclsMicpointvente);

                return LstclsMicpointvente;
            }
            else if (String.IsNullOrEmpty(SL_MOTDEPASSE))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = objEnvoi.OE_D;
                // MSB0004 is reported for an empty password.
                lstclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0004", "01");

                objclsMicpointvente.SL_CODEMESSAGE = lstclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                objclsMicpointvente.SL_RESULTAT = lstclsMiccomptewebResultat[0].SL_RESULTAT;
                objclsMicpointvente.SL_MESSAGE = lstclsMiccomptewebResultat[0].SL_MESSAGE;
                LstclsMicpointvente.Add(objclsMicpointvente);

                return LstclsMicpointvente;
            }
            else if (String.IsNullOrEmpty(SL_CLESESSION))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = objEnvoi.OE_D;
                // MSB0005 is reported for an empty session key.
                lstclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0005", "01");

                objclsMicpointvente.SL_CODEMESSAGE = lstclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                objclsMicpointvente.SL_RESULTAT = lstclsMiccomptewebResultat[0].SL_RESULTAT;
                objclsMicpointvente.SL_MESSAGE = lstclsMiccomptewebResultat[0].SL_MESSAGE;
                LstclsMicpointvente.Add(objclsMicpointvente);

                return LstclsMicpointvente;
            }
            else
            {
                // Everything below runs under the catch blocks and the finally block, including
                // the early return on a failed session.
                try
                {
                    objEnvoi.OE_D = ConfigurationManager.AppSettings["OE_D"];
                    objEnvoi.OE_X = ConfigurationManager.AppSettings["OE_X"];

                    clsDonnee.vogCleCryptage = objEnvoi.OE_D; // clé de cryptage choisie par l'utilisateur
                    clsDonnee.vogUtilisateur = objEnvoi.OE_X; // utilisateur 
                    // The key and user are set on clsDonnee before the connection is created.
                    clsDonnee.pvgDemarrerTransaction(); // création connexion

                    // As in the city lookup, a local business object is created after the
                    // transaction starts.
                    clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                    lstclsMiccomptewebResultat = clsTontinewebWSBLL.pvgValidationdelaCledeSession(clsDonnee, LG_CODELANGUE, SL_LOGIN, SL_MOTDEPASSE, SL_CLESESSION, SL_VERSIONAPK, "03");

                    // The same three failure cases apply: null, empty, or a first result other
                    // than "TRUE".
                    if (lstclsMiccomptewebResultat == null || lstclsMiccomptewebResultat.Count == 0 || lstclsMiccomptewebResultat[0].SL_RESULTAT != "TRUE")
                    {
                        if (lstclsMiccomptewebResultat != null && lstclsMiccomptewebResultat.Count > 0)
                        {
                            objclsMicpointvente.SL_CODEMESSAGE = lstclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                            objclsMicpointvente.SL_MESSAGE = lstclsMiccomptewebResultat[0].SL_MESSAGE;
                        }
                        // The reply is forced to "FALSE" and keeps the validation code and message
                        // when one exists.
                        objclsMicpointvente.SL_RESULTAT = "FALSE";
                        LstclsMicpointvente.Add(objclsMicpointvente);
                        // Returning from inside the try still runs the finally block, so the
                        // transaction started above is ended on this path too.
                        return LstclsMicpointvente;
                    }

                    // The empty DataSet created here is replaced at once by the business layer's
                    // result.
                    DataSet ds = new DataSet();
                    // Only clsDonnee and AG_CODEAGENCE are passed; the language code takes no part
                    // in this load.
                    ds = clsTontinewebWSBLL.pvgChargerDansDataSetPourComboPointVente(clsDonnee, AG_CODEAGENCE);

                    // Only the first table is read; if it is absent, the resulting exception is
                    // caught by the general handler and returned as a FALSE item.
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        // Each row becomes one item with its own status fields, so a client can
                        // read the status from any element; for example, three rows yield three
                        // items, all "TRUE" with code "00".
                        foreach (DataRow r in ds.Tables[0].Rows)
                        {
                            // A new instance per row is required; reusing one object would make
                            // every entry the same reference, holding the last row.
                            objclsMicpointvente = new clsMicpointvente();
                            // Both columns are converted with ToString, so a DBNull value becomes
                            // an empty string instead of an exception.
                            objclsMicpointvente.PV_CODEPOINTVENTE = r["PV_CODEPOINTVENTE"].ToString();
                            objclsMicpointvente.PV_RAISONSOCIAL = r["PV_RAISONSOCIAL"].ToString();
                            // Code "00" is sent both on success and on the no-rows reply; only
                            // SL_RESULTAT and the message tell them apart.
                            objclsMicpointvente.SL_CODEMESSAGE = "00";
                            objclsMicpointvente.SL_RESULTAT = "TRUE";
                            objclsMicpointvente.SL_MESSAGE = "Opération réalisée avec succès !!!";
                            LstclsMicpointvente.Add(objclsMicpointvente);
                        }
                    }
                    else
                    {
                        // With no rows, the reply is one item with code "00", result "FALSE" and
                        // the not-found text; it reuses the instance created at the top, since the
                        // loop never ran.
                        objclsMicpointvente.SL_CODEMESSAGE = "00";
                        objclsMicpointvente.SL_RESULTAT = "FALSE";
                        objclsMicpointvente.SL_MESSAGE = "Aucun élément trouvé !!!";
                        LstclsMicpointvente.Add(objclsMicpointvente);
                    }
                }
                catch (System.Data.SqlClient.SqlException ex)
                {
                    // Database errors discard any rows already added and return one FALSE item
                    // with the exception text.
                    objRetour.SetValueMessage(false, ex.Message);
                    LstclsMicpointvente = new List<clsMicpointvente> { new clsMicpointvente { SL_RESULTAT = "FALSE", SL_MESSAGE = ex.Message } };
                }
                catch (Exception ex)
                {
                    // Any other exception, such as an absent table or column, is reported the same
                    // way.
                    objRetour.SetValueMessage(false, ex.Message);
                    LstclsMicpointvente = new List<clsMicpointvente> { new clsMicpointvente { SL_RESULTAT = "FALSE", SL_MESSAGE = ex.Message } };
                }

                finally
                {
                    //Fermeture de toutes les connexions
                    clsDonnee.pvgTerminerTransaction(!objRetour.OR_BOOLEEN);
                }

                // Returns the built list, the session failure item or the exception item, after
                // the finally block has ended the transaction.
                return LstclsMicpointvente;
            }
        }
    }
}
