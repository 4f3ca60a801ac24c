/*
 * Serves mobile clients lists of clsProfession, clsPeriodicite, clsFormejuridique and clsGuichet
 * items, and each list has its own method with the same shape. Each method first checks its string
 * parameters in a fixed order. At the first empty one, it asks
 * clsTontinewebWSBLL.pvgMobileSystemeException for the message tied to a code and returns a
 * one-element list carrying that message. When all parameters are filled, it loads OE_D and OE_X
 * from AppSettings into the class-level clsDonnee, starts a transaction, validates the session
 * with pvgValidationdelaCledeSession, and only then asks the business layer for the list. A
 * finally block closes the transaction on every path that reached pvgDemarrerTransaction.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using TontineMobile.WSBLL;
using TontineMobile.WSTOOLS;
using TontineMobile.BOJ;

using System.Configuration;
using System.Windows;

namespace TontineMobile.WCF
{
    public partial class TontinewebClasse : ITontinewebClasse
    {
        /// <summary>
        /// Returns either the clsProfession list or a single clsProfession whose SL_CODEMESSAGE,
        /// SL_RESULTAT and SL_MESSAGE say why no list was loaded. DATEJOURNEE is accepted but not
        /// read. The checks run in this order: LG_CODELANGUE, OS_MACADRESSE, SL_VERSIONAPK,
        /// SL_LOGIN, SL_MOTDEPASSE, SL_CLESESSION. When several values are empty, only the first
        /// one in that order is reported.
        /// </summary>
        public List<clsProfession> pvgChargerDansDataSetPourComboProfession(string DATEJOURNEE, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string LG_CODELANGUE, string OS_MACADRESSE)
        {

            // clsObjetRetour carries the OR_BOOLEEN flag that the finally block negates for
            // pvgTerminerTransaction. clsObjetEnvoi holds OE_D and OE_X, which are filled from
            // AppSettings only in the final else branch.
            clsObjetRetour clsObjetRetour = new clsObjetRetour();
            clsObjetEnvoi clsObjetEnvoi = new clsObjetEnvoi();

            // On success this list is replaced by the business-layer result. On failure it
            // receives cElt or a new one-item list.
            List<clsProfession> ocollection = new List<clsProfession>();
            // Every error reply reuses this single element, so each early return yields a list of
            // exactly one item.
            clsProfession cElt = new clsProfession();
            // Receives the validation or message-lookup result. Only element [0] is read, so every
            // branch expects at least one entry from the business layer.
            List<clsMiccomptewebResultat> ocollectionresuleRetour = new List<clsMiccomptewebResultat>();

            // Language is checked first, so a request with every parameter empty is answered with
            // MSB0001. The empty LG_CODELANGUE is still passed unchanged to the message lookup.
            if (string.IsNullOrEmpty(LG_CODELANGUE))
            {
                clsTontinewebWSBLL TontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                // This lookup runs outside the try block and before any transaction is started, so
                // an exception raised here, including an empty result list at [0], propagates to
                // the caller instead of becoming a "FALSE" reply.
                ocollectionresuleRetour = TontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0001", "01");

                cElt.SL_CODEMESSAGE = ocollectionresuleRetour[0].SL_CODEMESSAGE;
                cElt.SL_RESULTAT = ocollectionresuleRetour[0].SL_RESULTAT;
                cElt.SL_MESSAGE = ocollectionresuleRetour[0].SL_MESSAGE;
                ocollection.Add(cElt);
                return ocollection;
            }
            else if (string.IsNullOrEmpty(OS_MACADRESSE))
            {
                clsTontinewebWSBLL TontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                // Example: with LG_CODELANGUE = "FR", OS_MACADRESSE = "" and everything else
                // filled, the request stops here with code MSB0241 and a one-item list, without
                // reaching the session check.
                ocollectionresuleRetour = TontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0241", "01");

                cElt.SL_CODEMESSAGE = ocollectionresuleRetour[0].SL_CODEMESSAGE;
                cElt.SL_RESULTAT = ocollectionresuleRetour[0].SL_RESULTAT;
                cElt.SL_MESSAGE = ocollectionresuleRetour[0].SL_MESSAGE;
                ocollection.Add(cElt);
                return ocollection;
            }
            else if (string.IsNullOrEmpty(SL_VERSIONAPK))
            {
                clsTontinewebWSBLL TontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                // A missing SL_VERSIONAPK is reported with the same code MSB0001 as a missing
                // language, so the reply code alone does not tell the two cases apart.
                ocollectionresuleRetour = TontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0001", "01");

                cElt.SL_CODEMESSAGE = ocollectionresuleRetour[0].SL_CODEMESSAGE;
                cElt.SL_RESULTAT = ocollectionresuleRetour[0].SL_RESULTAT;
                cElt.SL_MESSAGE = ocollectionresuleRetour[0].SL_MESSAGE;
                ocollection.Add(cElt);
                return ocollection;
            }
            else if (string.IsNullOrEmpty(SL_LOGIN))
            {
                clsTontinewebWSBLL TontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                // Login, password and session key are checked in that order, with codes MSB0003,
                // MSB0004 and MSB0005.
                ocollectionresuleRetour = TontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0003", "01");

                cElt.SL_CODEMESSAGE = ocollectionresuleRetour[0].SL_CODEMESSAGE;
                cElt.SL_RESULTAT = ocollectionresuleRetour[0].SL_RESULTAT;
                cElt.SL_MESSAGE = ocollectionresuleRetour[0].SL_MESSAGE;
                ocollection.Add(cElt);
                return ocollection;
            }
            else if (string.IsNullOrEmpty(SL_MOTDEPASSE))
            {
                clsTontinewebWSBLL TontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                ocollectionresuleRetour = TontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0004", "01");

                cElt.SL_CODEMESSAGE = ocollectionresuleRetour[0].SL_CODEMESSAGE;
                cElt.SL_RESULTAT = ocollectionresuleRetour[0].SL_RESULTAT;
                cElt.SL_MESSAGE = ocollectionresuleRetour[0].SL_MESSAGE;
                ocollection.Add(cElt);
                return ocollection;
            }
            else if (string.IsNullOrEmpty(SL_CLESESSION))
            {
                clsTontinewebWSBLL TontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                ocollectionresuleRetour = TontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0005", "01");

                cElt.SL_CODEMESSAGE = ocollectionresuleRetour[0].SL_CODEMESSAGE;
                cElt.SL_RESULTAT = ocollectionresuleRetour[0].SL_RESULTAT;
                cElt.SL_MESSAGE = ocollectionresuleRetour[0].SL_MESSAGE;
                ocollection.Add(cElt);
                return ocollection;
            }
            else
            {
                // Only requests that passed every emptiness check reach the configuration read,
                // the transaction and the database calls below.
                try
                {

                    //Recuperation de la clé de cryptage initiale et la clé de la session utilisée pour les transaction
                    clsObjetEnvoi.OE_D = ConfigurationManager.AppSettings["OE_D"];
                    // Both values come straight from AppSettings. A missing key yields null, which
                    // is then written into clsDonnee unchanged.
                    clsObjetEnvoi.OE_X = ConfigurationManager.AppSettings["OE_X"];

                    //Affectation de la cle de cryptage initiale dans la session qui sera utilisée pour les transaction dans le serveur SQL
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    //Affectation de la cle utilisée dans la session à la variable vogUtilisateur de clsDonnee
                    clsDonnee.vogUtilisateur = clsObjetEnvoi.OE_X;

                    //il faut initier demarrer la transaction. Il faut aussi obligatoirement terminer cette transaction avec Terminer ou rollbacker.
                    clsDonnee.pvgDemarrerTransaction();

                    // Once pvgDemarrerTransaction has run, the finally block calls
                    // pvgTerminerTransaction. It does so on the validation-failure return and on
                    // caught exceptions as well as on success.
                    clsTontinewebWSBLL TontinewebWSBLL = new clsTontinewebWSBLL();
                    // Session validation uses the same clsDonnee inside the transaction just
                    // started, so it works with the keys loaded from configuration a few lines
                    // above.
                    ocollectionresuleRetour = TontinewebWSBLL.pvgValidationdelaCledeSession(clsDonnee, LG_CODELANGUE, SL_LOGIN, SL_MOTDEPASSE, SL_CLESESSION, SL_VERSIONAPK, "03");
                    // Only the exact string "FALSE" stops the request. Any other SL_RESULTAT,
                    // including "false" or null, lets the list load proceed. The return leaves the
                    // try block, so the finally block still runs.
                    if (ocollectionresuleRetour[0].SL_RESULTAT == "FALSE")
                    {
                        cElt.SL_CODEMESSAGE = ocollectionresuleRetour[0].SL_CODEMESSAGE;
                        cElt.SL_RESULTAT = ocollectionresuleRetour[0].SL_RESULTAT;
                        cElt.SL_MESSAGE = ocollectionresuleRetour[0].SL_MESSAGE;
                        ocollection.Add(cElt);
                        return ocollection;
                    }

                  
                    // Only the language code is sent for the list itself. Login, password, session
                    // key and APK version serve only the validation above.
                    ocollection = TontinewebWSBLL.pvgChargerDansDataSetPourComboProfession(clsDonnee, LG_CODELANGUE);

                }
                catch (System.Data.SqlClient.SqlException ex)
                {
                    // Database errors are turned into a one-item reply with SL_RESULTAT "FALSE"
                    // and the exception text as SL_MESSAGE. SL_CODEMESSAGE stays unset in this
                    // reply.
                    clsObjetRetour.SetValueMessage(false, ex.Message);
                    ocollection = new List<clsProfession> { new clsProfession { SL_RESULTAT = "FALSE", SL_MESSAGE = ex.Message } };
                    ;
                }
                catch (Exception ex)
                {
                    // Every other exception type gets the same reply shape as the SQL case, so a
                    // caller cannot tell a database error from any other failure by the result
                    // alone.
                    clsObjetRetour.SetValueMessage(false, ex.Message);
                    ocollection = new List<clsProfession> { new clsProfession { SL_RESULTAT = "FALSE", SL_MESSAGE = ex.Message } };

                    ;
                }
                finally
                {
                    // The flag passed is the negation of OR_BOOLEEN. The catch blocks call
                    // SetValueMessage(false, ...) before this line runs. The success and
                    // validation-failure paths never call it, so there OR_BOOLEEN holds whatever
                    // clsObjetRetour held when it was constructed.
                    clsDonnee.pvgTerminerTransaction(!clsObjetRetour.OR_BOOLEEN);
                }

                // Returns either the list loaded by the business layer or the one-item error list
                // built in a catch block.
                return ocollection;
            }

        }



        /// <summary>
        /// Same flow, check order and message codes as the profession method. The list is loaded by
        /// pvgChargerDansDataSetPourComboPeriodicite and carries clsPeriodicite items. DATEJOURNEE
        /// is again not read.
        /// </summary>
        public List<clsPeriodicite> pvgChargerDansDataSetPourComboPeriodicite(string DATEJOURNEE, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string LG_CODELANGUE, string OS_MACADRESSE)
        {

            clsObjetRetour clsObjetRetour = new clsObjetRetour();
            clsObjetEnvoi clsObjetEnvoi = new clsObjetEnvoi();

            List<clsPeriodicite> ocollection = new List<clsPeriodicite>();
            // The single clsPeriodicite used for every early error reply. It is never part of a
            // successful result.
            clsPeriodicite cElt = new clsPeriodicite();
            List<clsMiccomptewebResultat> ocollectionresuleRetour = new List<clsMiccomptewebResultat>();

            // With LG_CODELANGUE and SL_LOGIN both empty, this branch answers MSB0001 and the
            // login check is never evaluated.
            if (string.IsNullOrEmpty(LG_CODELANGUE))
            {
                clsTontinewebWSBLL TontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                ocollectionresuleRetour = TontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0001", "01");

                cElt.SL_CODEMESSAGE = ocollectionresuleRetour[0].SL_CODEMESSAGE;
                cElt.SL_RESULTAT = ocollectionresuleRetour[0].SL_RESULTAT;
                cElt.SL_MESSAGE = ocollectionresuleRetour[0].SL_MESSAGE;
                ocollection.Add(cElt);
                return ocollection;
            }
            else if (string.IsNullOrEmpty(OS_MACADRESSE))
            {
                clsTontinewebWSBLL TontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                // Missing OS_MACADRESSE maps to MSB0241 here too. The address is only checked for
                // presence and is not passed to validation or to the list query.
                ocollectionresuleRetour = TontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0241", "01");

                cElt.SL_CODEMESSAGE = ocollectionresuleRetour[0].SL_CODEMESSAGE;
                cElt.SL_RESULTAT = ocollectionresuleRetour[0].SL_RESULTAT;
                cElt.SL_MESSAGE = ocollectionresuleRetour[0].SL_MESSAGE;
                ocollection.Add(cElt);
                return ocollection;
            }
            else if (string.IsNullOrEmpty(SL_VERSIONAPK))
            {
                clsTontinewebWSBLL TontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                // MSB0001 again covers a missing SL_VERSIONAPK, just as it covers a missing
                // language above.
                ocollectionresuleRetour = TontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0001", "01");

                cElt.SL_CODEMESSAGE = ocollectionresuleRetour[0].SL_CODEMESSAGE;
                cElt.SL_RESULTAT = ocollectionresuleRetour[0].SL_RESULTAT;
                cElt.SL_MESSAGE = ocollectionresuleRetour[0].SL_MESSAGE;
                ocollection.Add(cElt);
                return ocollection;
            }
            else if (string.IsNullOrEmpty(SL_LOGIN))
            {
                clsTontinewebWSBLL TontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                ocollectionresuleRetour = TontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0003", "01");

                cElt.SL_CODEMESSAGE = ocollectionresuleRetour[0].SL_CODEMESSAGE;
                cElt.SL_RESULTAT = ocollectionresuleRetour[0].SL_RESULTAT;
                cElt.SL_MESSAGE = ocollectionresuleRetour[0].SL_MESSAGE;
                ocollection.Add(cElt);
                return ocollection;
            }
            else if (string.IsNullOrEmpty(SL_MOTDEPASSE))
            {
                clsTontinewebWSBLL TontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                // Each of these early branches builds its reply without opening a transaction, so
                // none of them reaches pvgTerminerTransaction.
                ocollectionresuleRetour = TontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0004", "01");

                cElt.SL_CODEMESSAGE = ocollectionresuleRetour[0].SL_CODEMESSAGE;
                cElt.SL_RESULTAT = ocollectionresuleRetour[0].SL_RESULTAT;
                cElt.SL_MESSAGE = ocollectionresuleRetour[0].SL_MESSAGE;
                ocollection.Add(cElt);
                return ocollection;
            }
            else if (string.IsNullOrEmpty(SL_CLESESSION))
            {
                clsTontinewebWSBLL TontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                ocollectionresuleRetour = TontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0005", "01");

                cElt.SL_CODEMESSAGE = ocollectionresuleRetour[0].SL_CODEMESSAGE;
                cElt.SL_RESULTAT = ocollectionresuleRetour[0].SL_RESULTAT;
                cElt.SL_MESSAGE = ocollectionresuleRetour[0].SL_MESSAGE;
                ocollection.Add(cElt);
                return ocollection;
            }
            else
            {
                // From here on the steps must stay in order: read configuration, fill clsDonnee,
                // start the transaction, validate the session, load the list.
                try
                {

                    //Recuperation de la clé de cryptage initiale et la clé de la session utilisée pour les transaction
                    clsObjetEnvoi.OE_D = ConfigurationManager.AppSettings["OE_D"];
                    clsObjetEnvoi.OE_X = ConfigurationManager.AppSettings["OE_X"];

                    //Affectation de la cle de cryptage initiale dans la session qui sera utilisée pour les transaction dans le serveur SQL
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    //Affectation de la cle utilisée dans la session à la variable vogUtilisateur de clsDonnee
                    clsDonnee.vogUtilisateur = clsObjetEnvoi.OE_X;

                    //il faut initier demarrer la transaction. Il faut aussi obligatoirement terminer cette transaction avec Terminer ou rollbacker.
                    clsDonnee.pvgDemarrerTransaction();

                    clsTontinewebWSBLL TontinewebWSBLL = new clsTontinewebWSBLL();
                    // The last argument "03" is the same literal used by the other methods in this
                    // file when they validate a session.
                    ocollectionresuleRetour = TontinewebWSBLL.pvgValidationdelaCledeSession(clsDonnee, LG_CODELANGUE, SL_LOGIN, SL_MOTDEPASSE, SL_CLESESSION, SL_VERSIONAPK, "03");
                    // A "FALSE" result ends the request before the list query. The reply copies
                    // code, result and message from the validation result.
                    if (ocollectionresuleRetour[0].SL_RESULTAT == "FALSE")
                    {
                        cElt.SL_CODEMESSAGE = ocollectionresuleRetour[0].SL_CODEMESSAGE;
                        cElt.SL_RESULTAT = ocollectionresuleRetour[0].SL_RESULTAT;
                        cElt.SL_MESSAGE = ocollectionresuleRetour[0].SL_MESSAGE;
                        ocollection.Add(cElt);
                        return ocollection;
                    }


                    // The returned list replaces the empty ocollection. Whatever the business
                    // layer returns, including an empty list, is sent back as is.
                    ocollection = TontinewebWSBLL.pvgChargerDansDataSetPourComboPeriodicite(clsDonnee, LG_CODELANGUE);

                }
                catch (System.Data.SqlClient.SqlException ex)
                {
                    clsObjetRetour.SetValueMessage(false, ex.Message);
                    // The error reply carries only SL_RESULTAT and SL_MESSAGE. Other
                    // clsPeriodicite fields keep their defaults.
                    ocollection = new List<clsPeriodicite> { new clsPeriodicite { SL_RESULTAT = "FALSE", SL_MESSAGE = ex.Message } };
                    ;
                }
                catch (Exception ex)
                {
                    clsObjetRetour.SetValueMessage(false, ex.Message);
                    ocollection = new List<clsPeriodicite> { new clsPeriodicite { SL_RESULTAT = "FALSE", SL_MESSAGE = ex.Message } };
                    ;
                }
                finally
                {
                    // Runs after both catch blocks and after the validation-failure return, so
                    // every path that started the transaction ends it here.
                    clsDonnee.pvgTerminerTransaction(!clsObjetRetour.OR_BOOLEEN);
                }

                return ocollection;
            }

        }


        /// <summary>
        /// Same order of checks as the two methods above, with one difference: an empty
        /// LG_CODELANGUE is reported with MSB0255 instead of MSB0001, while an empty SL_VERSIONAPK
        /// still uses MSB0001.
        /// </summary>
        public List<clsFormejuridique> pvgChargerDansDataSetPourComboFormjuridique(string DATEJOURNEE, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string LG_CODELANGUE, string OS_MACADRESSE)
        {

            clsObjetRetour clsObjetRetour = new clsObjetRetour();
            clsObjetEnvoi clsObjetEnvoi = new clsObjetEnvoi();

            List<clsFormejuridique> ocollection = new List<clsFormejuridique>();
            clsFormejuridique cElt = new clsFormejuridique();
            List<clsMiccomptewebResultat> ocollectionresuleRetour = new List<clsMiccomptewebResultat>();

            if (string.IsNullOrEmpty(LG_CODELANGUE))
            {
                clsTontinewebWSBLL TontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                // Because of MSB0255 here, the language and version failures of this method return
                // different codes, unlike in the profession and periodicity methods.
                ocollectionresuleRetour = TontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0255", "01");

                cElt.SL_CODEMESSAGE = ocollectionresuleRetour[0].SL_CODEMESSAGE;
                cElt.SL_RESULTAT = ocollectionresuleRetour[0].SL_RESULTAT;
                cElt.SL_MESSAGE = ocollectionresuleRetour[0].SL_MESSAGE;
                ocollection.Add(cElt);
                return ocollection;
            }
            else if (string.IsNullOrEmpty(OS_MACADRESSE))
            {
                clsTontinewebWSBLL TontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                ocollectionresuleRetour = TontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0241", "01");

                cElt.SL_CODEMESSAGE = ocollectionresuleRetour[0].SL_CODEMESSAGE;
                cElt.SL_RESULTAT = ocollectionresuleRetour[0].SL_RESULTAT;
                cElt.SL_MESSAGE = ocollectionresuleRetour[0].SL_MESSAGE;
                ocollection.Add(cElt);
                return ocollection;
            }
            else if (string.IsNullOrEmpty(SL_VERSIONAPK))
            {
                clsTontinewebWSBLL TontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                // Still MSB0001 for the version, so within this method each check maps to its own
                // code.
                ocollectionresuleRetour = TontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0001", "01");

                cElt.SL_CODEMESSAGE = ocollectionresuleRetour[0].SL_CODEMESSAGE;
                cElt.SL_RESULTAT = ocollectionresuleRetour[0].SL_RESULTAT;
                cElt.SL_MESSAGE = ocollectionresuleRetour[0].SL_MESSAGE;
                ocollection.Add(cElt);
                return ocollection;
            }
            else if (string.IsNullOrEmpty(SL_LOGIN))
            {
                clsTontinewebWSBLL TontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                ocollectionresuleRetour = TontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0003", "01");

                cElt.SL_CODEMESSAGE = ocollectionresuleRetour[0].SL_CODEMESSAGE;
                cElt.SL_RESULTAT = ocollectionresuleRetour[0].SL_RESULTAT;
                cElt.SL_MESSAGE = ocollectionresuleRetour[0].SL_MESSAGE;
                ocollection.Add(cElt);
                return ocollection;
            }
            else if (string.IsNullOrEmpty(SL_MOTDEPASSE))
            {
                clsTontinewebWSBLL TontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                ocollectionresuleRetour = TontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0004", "01");

                cElt.SL_CODEMESSAGE = ocollectionresuleRetour[0].SL_CODEMESSAGE;
                cElt.SL_RESULTAT = ocollectionresuleRetour[0].SL_RESULTAT;
                cElt.SL_MESSAGE = ocollectionresuleRetour[0].SL_MESSAGE;
                ocollection.Add(cElt);
                return ocollection;
            }
            else if (string.IsNullOrEmpty(SL_CLESESSION))
            {
                clsTontinewebWSBLL TontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                ocollectionresuleRetour = TontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0005", "01");

                cElt.SL_CODEMESSAGE = ocollectionresuleRetour[0].SL_CODEMESSAGE;
                cElt.SL_RESULTAT = ocollectionresuleRetour[0].SL_RESULTAT;
                cElt.SL_MESSAGE = ocollectionresuleRetour[0].SL_MESSAGE;
                ocollection.Add(cElt);
                return ocollection;
            }
            else
            {
                try
                {

                    //Recuperation de la clé de cryptage initiale et la clé de la session utilisée pour les transaction
                    clsObjetEnvoi.OE_D = ConfigurationManager.AppSettings["OE_D"];
                    clsObjetEnvoi.OE_X = ConfigurationManager.AppSettings["OE_X"];

                    //Affectation de la cle de cryptage initiale dans la session qui sera utilisée pour les transaction dans le serveur SQL
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    //Affectation de la cle utilisée dans la session à la variable vogUtilisateur de clsDonnee
                    clsDonnee.vogUtilisateur = clsObjetEnvoi.OE_X;

                    //il faut initier demarrer la transaction. Il faut aussi obligatoirement terminer cette transaction avec Terminer ou rollbacker.
                    clsDonnee.pvgDemarrerTransaction();

                    clsTontinewebWSBLL TontinewebWSBLL = new clsTontinewebWSBLL();
                    // Validation is called with the same arguments as in the other methods. Only
                    // the list query below differs.
                    ocollectionresuleRetour = TontinewebWSBLL.pvgValidationdelaCledeSession(clsDonnee, LG_CODELANGUE, SL_LOGIN, SL_MOTDEPASSE, SL_CLESESSION, SL_VERSIONAPK, "03");
                    if (ocollectionresuleRetour[0].SL_RESULTAT == "FALSE")
                    {
                        cElt.SL_CODEMESSAGE = ocollectionresuleRetour[0].SL_CODEMESSAGE;
                        cElt.SL_RESULTAT = ocollectionresuleRetour[0].SL_RESULTAT;
                        cElt.SL_MESSAGE = ocollectionresuleRetour[0].SL_MESSAGE;
                        ocollection.Add(cElt);
                        return ocollection;
                    }


                    // Loads the clsFormejuridique list for the given language. This assignment is
                    // the last statement of the try block, so nothing runs between it and the
                    // finally block.
                    ocollection = TontinewebWSBLL.pvgChargerDansDataSetPourComboFormjuridique(clsDonnee, LG_CODELANGUE);
                }
                catch (System.Data.SqlClient.SqlException ex)
                {
                    clsObjetRetour.SetValueMessage(false, ex.Message);
                    // The failure reply has the same shape as in the other methods: one item with
                    // SL_RESULTAT "FALSE" and the exception text.
                    ocollection = new List<clsFormejuridique> { new clsFormejuridique { SL_RESULTAT = "FALSE", SL_MESSAGE = ex.Message } };
                    ;
                }
                catch (Exception ex)
                {
                    clsObjetRetour.SetValueMessage(false, ex.Message);
                    ocollection = new List<clsFormejuridique> { new clsFormejuridique { SL_RESULTAT = "FALSE", SL_MESSAGE = ex.Message } };
                    ;
                }
                finally
                {
                    // Closes the transaction opened above with the negated OR_BOOLEEN flag, as in
                    // the other methods.
                    clsDonnee.pvgTerminerTransaction(!clsObjetRetour.OR_BOOLEEN);
                }

                return ocollection;
            }

        }

        /// <summary>
        /// Adds two required inputs, AG_CODEAGENCE and OP_CODEOPERATEUR, and forwards both to the
        /// business layer. The checks run in this order: AG_CODEAGENCE, LG_CODELANGUE,
        /// OS_MACADRESSE, OP_CODEOPERATEUR, SL_VERSIONAPK, SL_LOGIN, SL_MOTDEPASSE, SL_CLESESSION.
        /// Only SqlException is caught. Any other exception leaves the method once the finally
        /// block has closed the transaction.
        /// </summary>
        public List<clsGuichet> pvgChargerDansDataSetPourComboGuichet(string AG_CODEAGENCE, string DATEJOURNEE, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string LG_CODELANGUE, string OS_MACADRESSE, string OP_CODEOPERATEUR)
        {

            clsObjetRetour clsObjetRetour = new clsObjetRetour();
            clsObjetEnvoi clsObjetEnvoi = new clsObjetEnvoi();

            List<clsGuichet> ocollection = new List<clsGuichet>();
            clsGuichet cElt = new clsGuichet();
            List<clsMiccomptewebResultat> ocollectionresuleRetour = new List<clsMiccomptewebResultat>();

            // The agency is checked before the language. With both empty, the reply concerns the
            // agency.
            if (string.IsNullOrEmpty(AG_CODEAGENCE))
            {
                clsTontinewebWSBLL TontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                ocollectionresuleRetour = TontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0255", "01");

                cElt.SL_CODEMESSAGE = ocollectionresuleRetour[0].SL_CODEMESSAGE;
                cElt.SL_RESULTAT = ocollectionresuleRetour[0].SL_RESULTAT;
                // The code and result come from the MSB0255 lookup, but the text is this fixed
                // French string. It therefore does not follow LG_CODELANGUE.
                cElt.SL_MESSAGE = "L'agence est obligatoire !!!";
                ocollection.Add(cElt);
                return ocollection;
            }

            else if (string.IsNullOrEmpty(LG_CODELANGUE))
            {
                clsTontinewebWSBLL TontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                // An empty language uses MSB0255 with the looked-up message, so this branch and
                // the agency branch share a code and differ only in SL_MESSAGE.
                ocollectionresuleRetour = TontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0255", "01");

                cElt.SL_CODEMESSAGE = ocollectionresuleRetour[0].SL_CODEMESSAGE;
                cElt.SL_RESULTAT = ocollectionresuleRetour[0].SL_RESULTAT;
                cElt.SL_MESSAGE = ocollectionresuleRetour[0].SL_MESSAGE;
                ocollection.Add(cElt);
                return ocollection;
            }
            else if (string.IsNullOrEmpty(OS_MACADRESSE))
            {
                clsTontinewebWSBLL TontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                ocollectionresuleRetour = TontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0241", "01");

                cElt.SL_CODEMESSAGE = ocollectionresuleRetour[0].SL_CODEMESSAGE;
                cElt.SL_RESULTAT = ocollectionresuleRetour[0].SL_RESULTAT;
                cElt.SL_MESSAGE = ocollectionresuleRetour[0].SL_MESSAGE;
                ocollection.Add(cElt);
                return ocollection;
            }
            else if (string.IsNullOrEmpty(OP_CODEOPERATEUR))
            {
                clsTontinewebWSBLL TontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                // An empty OP_CODEOPERATEUR is reported with MSB0203. It is checked after the
                // device address and before the APK version.
                ocollectionresuleRetour = TontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0203", "01");

                cElt.SL_CODEMESSAGE = ocollectionresuleRetour[0].SL_CODEMESSAGE;
                cElt.SL_RESULTAT = ocollectionresuleRetour[0].SL_RESULTAT;
                cElt.SL_MESSAGE = ocollectionresuleRetour[0].SL_MESSAGE;
                ocollection.Add(cElt);
                return ocollection;
            }
            else if (string.IsNullOrEmpty(SL_VERSIONAPK))
            {
                clsTontinewebWSBLL TontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                ocollectionresuleRetour = TontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0001", "01");

                cElt.SL_CODEMESSAGE = ocollectionresuleRetour[0].SL_CODEMESSAGE;
                cElt.SL_RESULTAT = ocollectionresuleRetour[0].SL_RESULTAT;
                cElt.SL_MESSAGE = ocollectionresuleRetour[0].SL_MESSAGE;
                ocollection.Add(cElt);
                return ocollection;
            }
            else if (string.IsNullOrEmpty(SL_LOGIN))
            {
                clsTontinewebWSBLL TontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                ocollectionresuleRetour = TontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0003", "01");

                cElt.SL_CODEMESSAGE = ocollectionresuleRetour[0].SL_CODEMESSAGE;
                cElt.SL_RESULTAT = ocollectionresuleRetour[0].SL_RESULTAT;
                cElt.SL_MESSAGE = ocollectionresuleRetour[0].SL_MESSAGE;
                ocollection.Add(cElt);
                return ocollection;
            }
            else if (string.IsNullOrEmpty(SL_MOTDEPASSE))
            {
                clsTontinewebWSBLL TontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                // Password and session key follow the same codes as in the other three methods.
                ocollectionresuleRetour = TontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0004", "01");

                cElt.SL_CODEMESSAGE = ocollectionresuleRetour[0].SL_CODEMESSAGE;
                cElt.SL_RESULTAT = ocollectionresuleRetour[0].SL_RESULTAT;
                cElt.SL_MESSAGE = ocollectionresuleRetour[0].SL_MESSAGE;
                ocollection.Add(cElt);
                return ocollection;
            }
            else if (string.IsNullOrEmpty(SL_CLESESSION))
            {
                clsTontinewebWSBLL TontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                ocollectionresuleRetour = TontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0005", "01");

                cElt.SL_CODEMESSAGE = ocollectionresuleRetour[0].SL_CODEMESSAGE;
                cElt.SL_RESULTAT = ocollectionresuleRetour[0].SL_RESULTAT;
                cElt.SL_MESSAGE = ocollectionresuleRetour[0].SL_MESSAGE;
                ocollection.Add(cElt);
                return ocollection;
            }
            else
            {
                try
                {

                    //Recuperation de la clé de cryptage initiale et la clé de la session utilisée pour les transaction
                    clsObjetEnvoi.OE_D = ConfigurationManager.AppSettings["OE_D"];
                    clsObjetEnvoi.OE_X = ConfigurationManager.AppSettings["OE_X"];

                    //Affectation de la cle de cryptage initiale dans la session qui sera utilisée pour les transaction dans le serveur SQL
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    //Affectation de la cle utilisée dans la session à la variable vogUtilisateur de clsDonnee
                    clsDonnee.vogUtilisateur = clsObjetEnvoi.OE_X;

                    //il faut initier demarrer la transaction. Il faut aussi obligatoirement terminer cette transaction avec Terminer ou rollbacker.
                    clsDonnee.pvgDemarrerTransaction();

                    clsTontinewebWSBLL TontinewebWSBLL = new clsTontinewebWSBLL();
                    // Session validation does not receive AG_CODEAGENCE or OP_CODEOPERATEUR. Those
                    // two values are used only in the list query below.
                    ocollectionresuleRetour = TontinewebWSBLL.pvgValidationdelaCledeSession(clsDonnee, LG_CODELANGUE, SL_LOGIN, SL_MOTDEPASSE, SL_CLESESSION, SL_VERSIONAPK, "03");
                    if (ocollectionresuleRetour[0].SL_RESULTAT == "FALSE")
                    {
                        cElt.SL_CODEMESSAGE = ocollectionresuleRetour[0].SL_CODEMESSAGE;
                        cElt.SL_RESULTAT = ocollectionresuleRetour[0].SL_RESULTAT;
                        cElt.SL_MESSAGE = ocollectionresuleRetour[0].SL_MESSAGE;
                        ocollection.Add(cElt);
                        return ocollection;
                    }


                    // The agency, language and operator codes are all strings, so their order must
                    // match the business-layer signature exactly. Swapping them would compile and
                    // silently query the wrong values.
                    ocollection = TontinewebWSBLL.pvgChargerDansDataSetPourComboGuichet(clsDonnee, AG_CODEAGENCE, LG_CODELANGUE, OP_CODEOPERATEUR);

                }
                catch (System.Data.SqlClient.SqlException ex)
                {
                    clsObjetRetour.SetValueMessage(false, ex.Message);
                    // A database error becomes a one-item clsGuichet reply with SL_RESULTAT
                    // "FALSE" and the exception text.
                    ocollection = new List<clsGuichet> { new clsGuichet { SL_RESULTAT = "FALSE", SL_MESSAGE = ex.Message } };
                    ;
                }
                finally
                {
                    // Ends the transaction with the negated OR_BOOLEEN flag. This also runs when
                    // an exception other than SqlException is on its way out of the method.
                    clsDonnee.pvgTerminerTransaction(!clsObjetRetour.OR_BOOLEEN);
                }

                // Reached only after a successful load or a caught SqlException. It returns either
                // the loaded clsGuichet list or the one-item error list.
                return ocollection;
            }

        }
    }
}
