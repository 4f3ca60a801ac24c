/*
 * Three service operations look up cashier accounting data and return it as lists of result
 * objects: accounting-schema types filtered by agency, object name, login and operation type;
 * operators for a fund hand-over by agency, open-day status and operator code; and schema lines
 * for one schema code. Each operation checks its required string parameters in a fixed order and,
 * on the first empty one, returns a one-item list whose message comes from
 * pvgMobileSystemeException. If all checks pass, it loads two settings from the application
 * configuration into the shared clsDonnee member, starts a transaction and validates the session
 * key. It then calls the matching clsTontinewebWSBLL loader and turns the first table's rows into
 * objects. Every path returns a list carrying SL_CODEMESSAGE, SL_RESULTAT and SL_MESSAGE, and the
 * transaction is always ended in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TontineMobile.BOJ;
using TontineMobile.WSBLL;
using TontineMobile.WSTOOLS;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Configuration;
using System.Data.SqlClient;

namespace TontineMobile.WCF
{
    public partial class TontinewebClasse : ITontinewebClasse
    {
        #region Récupération du code de la table schema comptable
        /// <summary>
        /// Returns accounting-schema types for an agency, object name and operation type. The guard
        /// chain runs in this order: agency, object name, operation type, language, MAC address,
        /// APK version, login, password, session key, and only the first empty value is reported.
        /// For example, if AG_CODEAGENCE and SL_LOGIN are both empty, the caller gets only the
        /// MSB0074 agency response. A non-empty list always comes back, so callers must read
        /// SL_RESULTAT on the first item instead of testing for an empty list.
        /// </summary>
        public List<clsTypeschemacomptable> pvgChargerDansDataSet3Operations(string DATEJOURNEE, string AG_CODEAGENCE, string OB_NOMOBJET,string TO_CODETYPEOPERATION,string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK,string LG_CODELANGUE, string OS_MACADRESSE)
        {
            //Déclaration des variables locales
            clsObjetRetour clsObjetRetour = new clsObjetRetour();
            // A fresh envelope is made per call, so its OE_D and OE_X stay at their defaults until
            // the try block copies the configuration values into them.
            clsObjetEnvoi clsObjetEnvoi = new clsObjetEnvoi();
            // Result list that every branch below fills and returns, whether with data rows, one
            // validation message or one exception message.
            List<clsTypeschemacomptable> vlisclsTypeschemacomptable = new List<clsTypeschemacomptable>();
            // Pre-built item used by the guard branches, the session failure branch and the
            // zero-row branch; the data loop replaces it with a new object for each row.
            clsTypeschemacomptable vloclsTypeschemacomptable = new clsTypeschemacomptable();
            // Receives the status list from pvgMobileSystemeException or
            // pvgValidationdelaCledeSession; only element 0 is ever read from it.
            List<clsMiccomptewebResultat> vlisCode = new List<clsMiccomptewebResultat>();

            // Guard branches return before pvgDemarrerTransaction is reached, so no transaction is
            // opened for a rejected request and the finally block further down never runs for
            // them.
            if (string.IsNullOrEmpty(AG_CODEAGENCE))
            {
                // Each guard branch creates its own BLL instance, used only to fetch the localized
                // message for the given code in LG_CODELANGUE.
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                //Récupérer les messages d'erreurs du fichier de configuration app.config

                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                // The code "MSB0074" and the "01" argument are passed through unchanged, and all
                // three fields are copied from the first returned entry.
                vlisCode = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0074", "01");

                // vlisCode[0] is read without a count check, so an empty list from the message
                // lookup would throw here, outside any try block.
                vloclsTypeschemacomptable.SL_CODEMESSAGE = vlisCode[0].SL_CODEMESSAGE;
                vloclsTypeschemacomptable.SL_RESULTAT = vlisCode[0].SL_RESULTAT;
                vloclsTypeschemacomptable.SL_MESSAGE = vlisCode[0].SL_MESSAGE;

                vlisclsTypeschemacomptable.Add(vloclsTypeschemacomptable);
                return vlisclsTypeschemacomptable;
            }
            else if (string.IsNullOrEmpty(OB_NOMOBJET))
            {
                // Object name is the second required field; it is checked only after the agency is
                // known to be non-empty.
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                //Récupérer les messages d'erreurs du fichier de configuration app.config

                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                vlisCode = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0074", "01");

                vloclsTypeschemacomptable.SL_CODEMESSAGE = vlisCode[0].SL_CODEMESSAGE;
                vloclsTypeschemacomptable.SL_RESULTAT = vlisCode[0].SL_RESULTAT;
                // The code and result come from the MSB0074 lookup, but the message is replaced
                // with a fixed French text naming the missing field.
                vloclsTypeschemacomptable.SL_MESSAGE = "Le nom de l'objet est obligatoire !!!";

                vlisclsTypeschemacomptable.Add(vloclsTypeschemacomptable);
                return vlisclsTypeschemacomptable;
            }
            else if (string.IsNullOrEmpty(TO_CODETYPEOPERATION))
            {
                // The operation type check follows the same pattern: a looked-up code and result,
                // with a fixed message.
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                //Récupérer les messages d'erreurs du fichier de configuration app.config

                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                vlisCode = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0074", "01");

                vloclsTypeschemacomptable.SL_CODEMESSAGE = vlisCode[0].SL_CODEMESSAGE;
                vloclsTypeschemacomptable.SL_RESULTAT = vlisCode[0].SL_RESULTAT;
                // Fixed text overrides the looked-up message so the client can tell which field
                // was missing, even though the code is shared with the previous checks.
                vloclsTypeschemacomptable.SL_MESSAGE = "Le type opération est obligatoire !!!";

                vlisclsTypeschemacomptable.Add(vloclsTypeschemacomptable);
                return vlisclsTypeschemacomptable;
            }
            else if (string.IsNullOrEmpty(LG_CODELANGUE))
            {
                // LG_CODELANGUE is checked only after the first three fields, so those earlier
                // branches may call the message lookup with an empty language code.
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                //Récupérer les messages d'erreurs du fichier de configuration app.config

                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                // In this branch the language passed to the lookup is itself null or empty, and
                // the MSB0255 message is returned as the lookup gives it.
                vlisCode = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0255", "01");

                vloclsTypeschemacomptable.SL_CODEMESSAGE = vlisCode[0].SL_CODEMESSAGE;
                vloclsTypeschemacomptable.SL_RESULTAT = vlisCode[0].SL_RESULTAT;
                vloclsTypeschemacomptable.SL_MESSAGE = vlisCode[0].SL_MESSAGE;

                vlisclsTypeschemacomptable.Add(vloclsTypeschemacomptable);
                return vlisclsTypeschemacomptable;
            }
            else if (string.IsNullOrEmpty(OS_MACADRESSE))
            {
                // The MAC address is required to be non-empty; its value is not used by the rest
                // of this method.
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                //Récupérer les messages d'erreurs du fichier de configuration app.config

                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                vlisCode = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0241", "01");

                vloclsTypeschemacomptable.SL_CODEMESSAGE = vlisCode[0].SL_CODEMESSAGE;
                vloclsTypeschemacomptable.SL_RESULTAT = vlisCode[0].SL_RESULTAT;
                vloclsTypeschemacomptable.SL_MESSAGE = vlisCode[0].SL_MESSAGE;

                vlisclsTypeschemacomptable.Add(vloclsTypeschemacomptable);
                return vlisclsTypeschemacomptable;
            }
            else if (string.IsNullOrEmpty(SL_VERSIONAPK))
            {
                // The APK version is required here and is later forwarded to session validation.
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                //Récupérer les messages d'erreurs du fichier de configuration app.config

                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                vlisCode = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0001", "01");

                vloclsTypeschemacomptable.SL_CODEMESSAGE = vlisCode[0].SL_CODEMESSAGE;
                vloclsTypeschemacomptable.SL_RESULTAT = vlisCode[0].SL_RESULTAT;
                vloclsTypeschemacomptable.SL_MESSAGE = vlisCode[0].SL_MESSAGE;

                vlisclsTypeschemacomptable.Add(vloclsTypeschemacomptable);
                return vlisclsTypeschemacomptable;
            }
            else if (string.IsNullOrEmpty(SL_LOGIN))
            {
                // Login, password and session key are checked last among the required fields; all
                // three are forwarded to pvgValidationdelaCledeSession.
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                //Récupérer les messages d'erreurs du fichier de configuration app.config

                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                vlisCode = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0003", "01");

                vloclsTypeschemacomptable.SL_CODEMESSAGE = vlisCode[0].SL_CODEMESSAGE;
                vloclsTypeschemacomptable.SL_RESULTAT = vlisCode[0].SL_RESULTAT;
                vloclsTypeschemacomptable.SL_MESSAGE = vlisCode[0].SL_MESSAGE;

                vlisclsTypeschemacomptable.Add(vloclsTypeschemacomptable);
                return vlisclsTypeschemacomptable;
            }
            else if (string.IsNullOrEmpty(SL_MOTDEPASSE))
            {
                // An empty password returns the MSB0004 lookup result without touching the
                // database transaction.
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                //Récupérer les messages d'erreurs du fichier de configuration app.config

                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                vlisCode = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0004", "01");

                vloclsTypeschemacomptable.SL_CODEMESSAGE = vlisCode[0].SL_CODEMESSAGE;
                vloclsTypeschemacomptable.SL_RESULTAT = vlisCode[0].SL_RESULTAT;
                vloclsTypeschemacomptable.SL_MESSAGE = vlisCode[0].SL_MESSAGE;

                vlisclsTypeschemacomptable.Add(vloclsTypeschemacomptable);
                return vlisclsTypeschemacomptable;
            }
            else if (string.IsNullOrEmpty(SL_CLESESSION))
            {
                // An empty session key is the last guard; once past it, every listed field is
                // known to be non-empty.
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                //Récupérer les messages d'erreurs du fichier de configuration app.config

                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                vlisCode = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0005", "01");

                vloclsTypeschemacomptable.SL_CODEMESSAGE = vlisCode[0].SL_CODEMESSAGE;
                vloclsTypeschemacomptable.SL_RESULTAT = vlisCode[0].SL_RESULTAT;
                vloclsTypeschemacomptable.SL_MESSAGE = vlisCode[0].SL_MESSAGE;

                vlisclsTypeschemacomptable.Add(vloclsTypeschemacomptable);
                return vlisclsTypeschemacomptable;
            }
            else
            {
                // Everything from loading the configuration to reading the rows is in one try
                // block, so any failure, including a missing column or a null from the
                // configuration, becomes a one-item FALSE list.
                try
                {
                    /////////////////////////******///////////////////////
                    //Affectaion des paramétres du Web.config aux proprietés de l'objet voParam
                    clsObjetEnvoi.OE_D = ConfigurationManager.AppSettings["OE_D"];
                    // Both values are read from appSettings on each call and then copied into the
                    // shared clsDonnee before the transaction starts, so a configuration change
                    // takes effect on the next request.
                    clsObjetEnvoi.OE_X = ConfigurationManager.AppSettings["OE_X"];
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    clsDonnee.vogUtilisateur = clsObjetEnvoi.OE_X;

                    // The transaction starts before session validation, so that check and the data
                    // query run inside the same transaction that the finally block ends.
                    clsDonnee.pvgDemarrerTransaction();

                    clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                    // The "03" argument is passed through unchanged; the validation result is
                    // checked only through SL_RESULTAT of the first entry.
                    vlisCode = clsTontinewebWSBLL.pvgValidationdelaCledeSession(clsDonnee, LG_CODELANGUE, SL_LOGIN, SL_MOTDEPASSE, SL_CLESESSION, SL_VERSIONAPK, "03");

                    // Any value other than the exact string "TRUE" counts as a failed session, so
                    // "true" or an empty string is also rejected.
                    if (vlisCode[0].SL_RESULTAT != "TRUE")
                    {
                        vloclsTypeschemacomptable.SL_CODEMESSAGE = vlisCode[0].SL_CODEMESSAGE;
                        vloclsTypeschemacomptable.SL_RESULTAT = vlisCode[0].SL_RESULTAT;
                        vloclsTypeschemacomptable.SL_MESSAGE = vlisCode[0].SL_MESSAGE;
                        vlisclsTypeschemacomptable.Add(vloclsTypeschemacomptable);
                        // Returning from inside try still runs the finally block, so the
                        // transaction started above is ended even when the session is rejected.
                        return vlisclsTypeschemacomptable;
                    }

                    //Définir les paramétres
                    clsObjetEnvoi.OE_PARAM = new string[] { AG_CODEAGENCE, OB_NOMOBJET, SL_LOGIN,TO_CODETYPEOPERATION };

                    //Composer la requête
                    DataSet oData = new DataSet();
                    // OE_PARAM is positional: the BLL receives agency, object name, login and
                    // operation type in that order, so reordering the array changes which value
                    // fills each slot.
                    oData = clsTontinewebWSBLL.pvgChargerDansDataSet3Operations(clsDonnee, clsObjetEnvoi);

                    // Only Tables[0] is read; if the DataSet had no tables, the indexer would
                    // throw and the generic catch would turn that into a FALSE result.
                    if (oData.Tables[0].Rows.Count > 0)
                    {
                        //Construire la liste
                        foreach (DataRow row in oData.Tables[0].Rows)
                        {
                            // A new object per row keeps the items independent; reusing one
                            // instance would make every list entry refer to the same last row.
                            vloclsTypeschemacomptable = new clsTypeschemacomptable();
                            // A DBNull value in any of these columns becomes an empty string
                            // through ToString, and a missing column throws ArgumentException,
                            // which the generic catch handles.
                            vloclsTypeschemacomptable.TS_CODETYPESCHEMACOMPTABLE = row["TS_CODETYPESCHEMACOMPTABLE"].ToString();
                            vloclsTypeschemacomptable.TS_LIBELLE = row["TS_LIBELLE"].ToString();
                            vloclsTypeschemacomptable.TS_PREFIXECOMPTE = row["TS_PREFIXECOMPTE"].ToString();
                           

                            // Each data row carries its own success status, so a query returning 3
                            // rows produces 3 items, each with code "00" and result "TRUE".
                            vloclsTypeschemacomptable.SL_CODEMESSAGE = "00";
                            vloclsTypeschemacomptable.SL_RESULTAT = "TRUE";
                            vloclsTypeschemacomptable.SL_MESSAGE = "Opération réalisée avec succès !!!";
                            vlisclsTypeschemacomptable.Add(vloclsTypeschemacomptable);
                        }
                    }
                    else
                    {
                        // Zero rows produce exactly one item with code "99", result "FALSE" and
                        // empty data fields, because the pre-built object is used here.
                        vloclsTypeschemacomptable.SL_CODEMESSAGE = "99";
                        vloclsTypeschemacomptable.SL_RESULTAT = "FALSE";
                        vloclsTypeschemacomptable.SL_MESSAGE = "Aucun enregistrement trouvé !!!";
                        //Renvoyer le Code resultat 
                        vlisclsTypeschemacomptable.Add(vloclsTypeschemacomptable);
                    }
                }

                catch (SqlException ex)
                {
                    // SqlException is caught before Exception because it is the more specific
                    // type; both branches produce the same result and differ only in the type they
                    // match.
                    clsObjetRetour.SetValueMessage(false, ex.Message);
                    // The whole list is replaced, so any rows added before the failure are dropped
                    // and the caller receives a single item whose SL_CODEMESSAGE is left unset.
                    vlisclsTypeschemacomptable = new List<clsTypeschemacomptable> { new clsTypeschemacomptable { SL_RESULTAT = "FALSE", SL_MESSAGE = ex.Message } };
                }
                catch (Exception ex)
                {
                    // Any other failure, such as a null return from the BLL or an out-of-range
                    // index on vlisCode, ends up here with the exception text as the message.
                    clsObjetRetour.SetValueMessage(false, ex.Message);
                    vlisclsTypeschemacomptable = new List<clsTypeschemacomptable> { new clsTypeschemacomptable { SL_RESULTAT = "FALSE", SL_MESSAGE = ex.Message } };
                }
                finally
                {
                    // The argument is the negation of OR_BOOLEEN as it stands after the optional
                    // SetValueMessage(false, ...) call in the catch blocks, so whether the
                    // transaction is kept or undone follows from that flag.
                    clsDonnee.pvgTerminerTransaction(!clsObjetRetour.OR_BOOLEEN);
                }
                // Reached after a successful read or a caught exception; the early session failure
                // return has already left the method.
                return vlisclsTypeschemacomptable;
            }
        }
        #endregion Récupération du code de la table schema comptable

        #region Passation de fond
        /// <summary>
        /// Returns operators for a fund hand-over, filtered by agency, open-day status and operator
        /// code. The guard order is agency, operator code, open-day status, language, MAC address,
        /// APK version, login, password and session key. The rest follows the same transaction,
        /// session check and row mapping steps as the schema-type lookup above.
        /// </summary>
        public List<clsOperateur> pvgChargerDansDataSetPourComboOP_CAISSIERPassationFond(string DATEJOURNEE, string AG_CODEAGENCE, string OP_JOURNEEOUVERTE, string OP_CODEOPERATEUR, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string LG_CODELANGUE,string OS_MACADRESSE)
        {
         
            //Déclaration des variables locales
            clsObjetRetour clsObjetRetour = new clsObjetRetour();
            // The envelope stays at its defaults in the guard branches, which copy its OE_D into
            // clsDonnee before the message lookup.
            clsObjetEnvoi clsObjetEnvoi = new clsObjetEnvoi();
            List<clsOperateur> vlisClsOperateur = new List<clsOperateur>();
            // The same instance is returned by any guard branch, the session failure branch or the
            // zero-row branch.
            clsOperateur vloclsOperateur = new clsOperateur();
            List<clsMiccomptewebResultat> vlisCode = new List<clsMiccomptewebResultat>();

            // The first empty required field decides the response; the ones after it are not
            // inspected.
            if (string.IsNullOrEmpty(AG_CODEAGENCE))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                //Récupérer les messages d'erreurs du fichier de configuration app.config

                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                vlisCode = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0074", "01");

                vloclsOperateur.SL_CODEMESSAGE = vlisCode[0].SL_CODEMESSAGE;
                vloclsOperateur.SL_RESULTAT = vlisCode[0].SL_RESULTAT;
                vloclsOperateur.SL_MESSAGE = vlisCode[0].SL_MESSAGE;

                vlisClsOperateur.Add(vloclsOperateur);
                return vlisClsOperateur;
            }
            else if (string.IsNullOrEmpty(OP_CODEOPERATEUR))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                //Récupérer les messages d'erreurs du fichier de configuration app.config

                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                vlisCode = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0074", "01");

                vloclsOperateur.SL_CODEMESSAGE = vlisCode[0].SL_CODEMESSAGE;
                vloclsOperateur.SL_RESULTAT = vlisCode[0].SL_RESULTAT;
                // The code and result come from the shared MSB0074 lookup, while the fixed text
                // names the operator code as the missing field.
                vloclsOperateur.SL_MESSAGE = "Le code de l'opérateur est obligatoire !!!";

                vlisClsOperateur.Add(vloclsOperateur);
                return vlisClsOperateur;
            }
            else if (string.IsNullOrEmpty(OP_JOURNEEOUVERTE))
            {
                // The open-day status only has to be non-empty here; its value is passed on
                // unchanged in OE_PARAM.
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                //Récupérer les messages d'erreurs du fichier de configuration app.config

                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                vlisCode = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0074", "01");

                vloclsOperateur.SL_CODEMESSAGE = vlisCode[0].SL_CODEMESSAGE;
                vloclsOperateur.SL_RESULTAT = vlisCode[0].SL_RESULTAT;
                // Fixed message used for the open-day status, under the same looked-up code as the
                // two previous checks.
                vloclsOperateur.SL_MESSAGE = "Le statut journée ouverte est obligatoire !!!";

                vlisClsOperateur.Add(vloclsOperateur);
                return vlisClsOperateur;
            }
            else if (string.IsNullOrEmpty(LG_CODELANGUE))
            {
                // As in the other operations, the language check comes after the domain fields, so
                // those earlier branches may call the lookup with an empty language.
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                //Récupérer les messages d'erreurs du fichier de configuration app.config

                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                vlisCode = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0255", "01");

                vloclsOperateur.SL_CODEMESSAGE = vlisCode[0].SL_CODEMESSAGE;
                vloclsOperateur.SL_RESULTAT = vlisCode[0].SL_RESULTAT;
                vloclsOperateur.SL_MESSAGE = vlisCode[0].SL_MESSAGE;

                vlisClsOperateur.Add(vloclsOperateur);
                return vlisClsOperateur;
            }
            else if (string.IsNullOrEmpty(OS_MACADRESSE))
            {
                // The MAC address, APK version and credential checks repeat the pattern of the
                // first method, each with its own message code.
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                //Récupérer les messages d'erreurs du fichier de configuration app.config

                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                vlisCode = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0241", "01");

                vloclsOperateur.SL_CODEMESSAGE = vlisCode[0].SL_CODEMESSAGE;
                vloclsOperateur.SL_RESULTAT = vlisCode[0].SL_RESULTAT;
                vloclsOperateur.SL_MESSAGE = vlisCode[0].SL_MESSAGE;

                vlisClsOperateur.Add(vloclsOperateur);
                return vlisClsOperateur;
            }
            else if (string.IsNullOrEmpty(SL_VERSIONAPK))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                //Récupérer les messages d'erreurs du fichier de configuration app.config

                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                vlisCode = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0001", "01");

                vloclsOperateur.SL_CODEMESSAGE = vlisCode[0].SL_CODEMESSAGE;
                vloclsOperateur.SL_RESULTAT = vlisCode[0].SL_RESULTAT;
                vloclsOperateur.SL_MESSAGE = vlisCode[0].SL_MESSAGE;

                vlisClsOperateur.Add(vloclsOperateur);
                return vlisClsOperateur;
            }
            else if (string.IsNullOrEmpty(SL_LOGIN))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                //Récupérer les messages d'erreurs du fichier de configuration app.config

                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                vlisCode = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0003", "01");

                vloclsOperateur.SL_CODEMESSAGE = vlisCode[0].SL_CODEMESSAGE;
                vloclsOperateur.SL_RESULTAT = vlisCode[0].SL_RESULTAT;
                vloclsOperateur.SL_MESSAGE = vlisCode[0].SL_MESSAGE;

                vlisClsOperateur.Add(vloclsOperateur);
                return vlisClsOperateur;
            }
            else if (string.IsNullOrEmpty(SL_MOTDEPASSE))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                //Récupérer les messages d'erreurs du fichier de configuration app.config

                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                vlisCode = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0004", "01");

                vloclsOperateur.SL_CODEMESSAGE = vlisCode[0].SL_CODEMESSAGE;
                vloclsOperateur.SL_RESULTAT = vlisCode[0].SL_RESULTAT;
                vloclsOperateur.SL_MESSAGE = vlisCode[0].SL_MESSAGE;

                vlisClsOperateur.Add(vloclsOperateur);
                return vlisClsOperateur;
            }
            else if (string.IsNullOrEmpty(SL_CLESESSION))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                //Récupérer les messages d'erreurs du fichier de configuration app.config

                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                vlisCode = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0005", "01");

                vloclsOperateur.SL_CODEMESSAGE = vlisCode[0].SL_CODEMESSAGE;
                vloclsOperateur.SL_RESULTAT = vlisCode[0].SL_RESULTAT;
                vloclsOperateur.SL_MESSAGE = vlisCode[0].SL_MESSAGE;

                vlisClsOperateur.Add(vloclsOperateur);
                return vlisClsOperateur;
            }
            else
            {
                // Only requests that pass all nine checks reach the configuration read, the
                // transaction and the database.
                try
                {
                    /////////////////////////******///////////////////////
                    //Affectaion des paramétres du Web.config aux proprietés de l'objet voParam
                    clsObjetEnvoi.OE_D = ConfigurationManager.AppSettings["OE_D"];
                    clsObjetEnvoi.OE_X = ConfigurationManager.AppSettings["OE_X"];
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    clsDonnee.vogUtilisateur = clsObjetEnvoi.OE_X;

                    // The transaction must be started before session validation, because that call
                    // and the operator query share the clsDonnee state set just above.
                    clsDonnee.pvgDemarrerTransaction();

                    clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                    // Session validation uses the same "03" argument and the same credentials as
                    // the other two operations.
                    vlisCode = clsTontinewebWSBLL.pvgValidationdelaCledeSession(clsDonnee, LG_CODELANGUE, SL_LOGIN, SL_MOTDEPASSE, SL_CLESESSION, SL_VERSIONAPK, "03");

                    // On rejection, the validator's code, result and message are returned as they
                    // are, and the finally block still ends the transaction.
                    if (vlisCode[0].SL_RESULTAT != "TRUE")
                    {
                        vloclsOperateur.SL_CODEMESSAGE = vlisCode[0].SL_CODEMESSAGE;
                        vloclsOperateur.SL_RESULTAT = vlisCode[0].SL_RESULTAT;
                        vloclsOperateur.SL_MESSAGE = vlisCode[0].SL_MESSAGE;
                        vlisClsOperateur.Add(vloclsOperateur);
                        return vlisClsOperateur;
                    }

                    //Définir les paramétres
                    clsObjetEnvoi.OE_PARAM = new string[] { AG_CODEAGENCE, OP_JOURNEEOUVERTE, OP_CODEOPERATEUR };

                    //Composer la requête
                    DataSet oData = new DataSet();
                    // OE_PARAM holds agency, open-day status and operator code in that order, and
                    // the BLL method with the same name receives it through clsObjetEnvoi.
                    oData = clsTontinewebWSBLL.pvgChargerDansDataSetPourComboOP_CAISSIERPassationFond(clsDonnee, clsObjetEnvoi);

                    // Only the row count of the first table is checked; an empty table leads to
                    // the single "99" item below.
                    if (oData.Tables[0].Rows.Count > 0)
                    {
                        //Construire la liste
                        foreach (DataRow row in oData.Tables[0].Rows)
                        {
                            // Each row gets its own operator object so that list entries do not
                            // share state.
                            vloclsOperateur = new clsOperateur();

                            // Only the code and the full name are copied; any other columns the
                            // query returns are ignored, and DBNull values become empty strings.
                            vloclsOperateur.OP_CODEOPERATEUR = row["OP_CODEOPERATEUR"].ToString();
                            vloclsOperateur.OP_NOMPRENOM = row["OP_NOMPRENOM"].ToString();


                            vloclsOperateur.SL_CODEMESSAGE = "00";
                            vloclsOperateur.SL_RESULTAT = "TRUE";
                            vloclsOperateur.SL_MESSAGE = "Opération réalisée avec succès !!!";
                            vlisClsOperateur.Add(vloclsOperateur);
                        }
                    }
                    else
                    {
                        // Zero rows give one FALSE item whose OP_CODEOPERATEUR and OP_NOMPRENOM
                        // are left unset.
                        vloclsOperateur.SL_CODEMESSAGE = "99";
                        vloclsOperateur.SL_RESULTAT = "FALSE";
                        vloclsOperateur.SL_MESSAGE = "Aucun enregistrement trouvé !!!";
                        //Renvoyer le Code resultat 
                        vlisClsOperateur.Add(vloclsOperateur);
                    }
                }

                catch (SqlException ex)
                {
                    // The SQL error message goes straight into SL_MESSAGE; SL_CODEMESSAGE stays
                    // unset on this path.
                    clsObjetRetour.SetValueMessage(false, ex.Message);
                    vlisClsOperateur = new List<clsOperateur> { new clsOperateur { SL_RESULTAT = "FALSE", SL_MESSAGE = ex.Message } };
                }
                catch (Exception ex)
                {
                    // Any other exception, including one thrown during session validation,
                    // replaces the list with a single FALSE item.
                    clsObjetRetour.SetValueMessage(false, ex.Message);
                    vlisClsOperateur = new List<clsOperateur> { new clsOperateur { SL_RESULTAT = "FALSE", SL_MESSAGE = ex.Message } };
                }
                finally
                {
                    // Same closing rule as the other operations, and it runs on success, on
                    // failure and on the early session rejection return.
                    clsDonnee.pvgTerminerTransaction(!clsObjetRetour.OR_BOOLEEN);
                }
                // For a query returning 2 operators, the list holds 2 items, each with code "00"
                // and result "TRUE".
                return vlisClsOperateur;
            }
        }
        #endregion Passation de fond

        #region Récupération de schemacomptable selon le schéma comptable
        /// <summary>
        /// Returns the lines of one accounting schema, identified by SC_SCHEMACOMPTABLECODE, for an
        /// agency and object name. Here the schema code is checked before the object name, so a
        /// request missing both gets the schema-code message. After the shared session and
        /// transaction steps, each result row is mapped onto a clsSchemacomptable with eighteen
        /// text fields.
        /// </summary>
        public List<clsSchemacomptable> pvgChargerDansDataSetSC_SCHEMACOMPTABLECODE(string DATEJOURNEE, string AG_CODEAGENCE, string OB_NOMOBJET, string SC_SCHEMACOMPTABLECODE, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string LG_CODELANGUE, string OS_MACADRESSE)
        {
            //Déclaration des variables locales
            clsObjetRetour clsObjetRetour = new clsObjetRetour();
            clsObjetEnvoi clsObjetEnvoi = new clsObjetEnvoi();
            // Result list returned on every path, filled with one item per schema line on success.
            List<clsSchemacomptable> vlisClsLiaison = new List<clsSchemacomptable>();
            clsSchemacomptable vloClsLiaison = new clsSchemacomptable();
            List<clsMiccomptewebResultat> vlisCode = new List<clsMiccomptewebResultat>();

            // The agency check comes first, so a request missing every field gets the MSB0074
            // message as the lookup returns it.
            if (string.IsNullOrEmpty(AG_CODEAGENCE))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                //Récupérer les messages d'erreurs du fichier de configuration app.config

                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                vlisCode = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0074", "01");

                vloClsLiaison.SL_CODEMESSAGE = vlisCode[0].SL_CODEMESSAGE;
                vloClsLiaison.SL_RESULTAT = vlisCode[0].SL_RESULTAT;
                vloClsLiaison.SL_MESSAGE = vlisCode[0].SL_MESSAGE;

                vlisClsLiaison.Add(vloClsLiaison);
                return vlisClsLiaison;
            }
            else if (string.IsNullOrEmpty(SC_SCHEMACOMPTABLECODE))
            {
                // This check takes precedence over the object name check below: with
                // SC_SCHEMACOMPTABLECODE and OB_NOMOBJET both empty, this branch is the one that
                // runs.
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                //Récupérer les messages d'erreurs du fichier de configuration app.config

                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                vlisCode = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0074", "01");

                vloClsLiaison.SL_CODEMESSAGE = vlisCode[0].SL_CODEMESSAGE;
                vloClsLiaison.SL_RESULTAT = vlisCode[0].SL_RESULTAT;
                // Fixed text replaces the looked-up message so the client can see that the schema
                // code was the missing field.
                vloClsLiaison.SL_MESSAGE = "Le code du schema comptable est obligatoire !!!";

                vlisClsLiaison.Add(vloClsLiaison);
                return vlisClsLiaison;
            }

            else if (string.IsNullOrEmpty(OB_NOMOBJET))
            {
                // Object name check, reached only when the agency and schema code are both
                // non-empty.
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                //Récupérer les messages d'erreurs du fichier de configuration app.config

                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                vlisCode = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0074", "01");

                vloClsLiaison.SL_CODEMESSAGE = vlisCode[0].SL_CODEMESSAGE;
                vloClsLiaison.SL_RESULTAT = vlisCode[0].SL_RESULTAT;
                vloClsLiaison.SL_MESSAGE = "Le nom de l'objet est obligatoire !!!";

                vlisClsLiaison.Add(vloClsLiaison);
                return vlisClsLiaison;
            }
            

            else if (string.IsNullOrEmpty(LG_CODELANGUE))
            {
                // From here on, the language, MAC address, APK version and credential checks are
                // the same as in the other two operations, with the same message codes.
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                //Récupérer les messages d'erreurs du fichier de configuration app.config

                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                vlisCode = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0255", "01");

                vloClsLiaison.SL_CODEMESSAGE = vlisCode[0].SL_CODEMESSAGE;
                vloClsLiaison.SL_RESULTAT = vlisCode[0].SL_RESULTAT;
                vloClsLiaison.SL_MESSAGE = vlisCode[0].SL_MESSAGE;

                vlisClsLiaison.Add(vloClsLiaison);
                return vlisClsLiaison;
            }
            else if (string.IsNullOrEmpty(OS_MACADRESSE))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                //Récupérer les messages d'erreurs du fichier de configuration app.config

                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                vlisCode = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0241", "01");

                vloClsLiaison.SL_CODEMESSAGE = vlisCode[0].SL_CODEMESSAGE;
                vloClsLiaison.SL_RESULTAT = vlisCode[0].SL_RESULTAT;
                vloClsLiaison.SL_MESSAGE = vlisCode[0].SL_MESSAGE;

                vlisClsLiaison.Add(vloClsLiaison);
                return vlisClsLiaison;
            }
            else if (string.IsNullOrEmpty(SL_VERSIONAPK))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                //Récupérer les messages d'erreurs du fichier de configuration app.config

                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                vlisCode = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0001", "01");

                vloClsLiaison.SL_CODEMESSAGE = vlisCode[0].SL_CODEMESSAGE;
                vloClsLiaison.SL_RESULTAT = vlisCode[0].SL_RESULTAT;
                vloClsLiaison.SL_MESSAGE = vlisCode[0].SL_MESSAGE;

                vlisClsLiaison.Add(vloClsLiaison);
                return vlisClsLiaison;
            }
            else if (string.IsNullOrEmpty(SL_LOGIN))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                //Récupérer les messages d'erreurs du fichier de configuration app.config

                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                vlisCode = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0003", "01");

                vloClsLiaison.SL_CODEMESSAGE = vlisCode[0].SL_CODEMESSAGE;
                vloClsLiaison.SL_RESULTAT = vlisCode[0].SL_RESULTAT;
                vloClsLiaison.SL_MESSAGE = vlisCode[0].SL_MESSAGE;

                vlisClsLiaison.Add(vloClsLiaison);
                return vlisClsLiaison;
            }
            else if (string.IsNullOrEmpty(SL_MOTDEPASSE))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                //Récupérer les messages d'erreurs du fichier de configuration app.config

                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                vlisCode = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0004", "01");

                vloClsLiaison.SL_CODEMESSAGE = vlisCode[0].SL_CODEMESSAGE;
                vloClsLiaison.SL_RESULTAT = vlisCode[0].SL_RESULTAT;
                vloClsLiaison.SL_MESSAGE = vlisCode[0].SL_MESSAGE;

                vlisClsLiaison.Add(vloClsLiaison);
                return vlisClsLiaison;
            }
            else if (string.IsNullOrEmpty(SL_CLESESSION))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                //Récupérer les messages d'erreurs du fichier de configuration app.config

                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                vlisCode = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0005", "01");

                vloClsLiaison.SL_CODEMESSAGE = vlisCode[0].SL_CODEMESSAGE;
                vloClsLiaison.SL_RESULTAT = vlisCode[0].SL_RESULTAT;
                vloClsLiaison.SL_MESSAGE = vlisCode[0].SL_MESSAGE;

                vlisClsLiaison.Add(vloClsLiaison);
                return vlisClsLiaison;
            }
            else
            {
                // The configuration read, transaction start, session check and row mapping all sit
                // under one try, so any error becomes a single FALSE item.
                try
                {
                    /////////////////////////******///////////////////////
                    //Affectaion des paramétres du Web.config aux proprietés de l'objet voParam
                    clsObjetEnvoi.OE_D = ConfigurationManager.AppSettings["OE_D"];
                    clsObjetEnvoi.OE_X = ConfigurationManager.AppSettings["OE_X"];
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    clsDonnee.vogUtilisateur = clsObjetEnvoi.OE_X;

                    // Started after clsDonnee has been given the configured values, so the
                    // transaction runs under the key and user that were just loaded.
                    clsDonnee.pvgDemarrerTransaction();

                    clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                    // A result of anything other than "TRUE" ends the call right after this with
                    // the validator's status, and the finally block still runs.
                    vlisCode = clsTontinewebWSBLL.pvgValidationdelaCledeSession(clsDonnee, LG_CODELANGUE, SL_LOGIN, SL_MOTDEPASSE, SL_CLESESSION, SL_VERSIONAPK, "03");

                    if (vlisCode[0].SL_RESULTAT != "TRUE")
                    {
                        vloClsLiaison.SL_CODEMESSAGE = vlisCode[0].SL_CODEMESSAGE;
                        vloClsLiaison.SL_RESULTAT = vlisCode[0].SL_RESULTAT;
                        vloClsLiaison.SL_MESSAGE = vlisCode[0].SL_MESSAGE;
                        vlisClsLiaison.Add(vloClsLiaison);
                        return vlisClsLiaison;
                    }

                    //Définir les paramétres
                    clsObjetEnvoi.OE_PARAM = new string[] { AG_CODEAGENCE, OB_NOMOBJET, SC_SCHEMACOMPTABLECODE };

                    //Composer la requête
                    DataSet oData = new DataSet();
                    // OE_PARAM holds agency, object name and schema code in that order before this
                    // call.
                    oData = clsTontinewebWSBLL.pvgChargerDansDataSetSC_SCHEMACOMPTABLECODE(clsDonnee, clsObjetEnvoi);

                    // Rows are taken only from the first table of the returned DataSet.
                    if (oData.Tables[0].Rows.Count > 0)
                    {
                        //Construire la liste
                        foreach (DataRow row in oData.Tables[0].Rows)
                        {
                            // A new object is created for each schema line so that entries stay
                            // independent.
                            vloClsLiaison = new clsSchemacomptable();
                            // Every column is read as text through ToString, so numeric, flag and
                            // order columns reach the client as strings, and DBNull becomes an
                            // empty string.
                            vloClsLiaison.SC_CODESCHEMACOMPTABLE = row["SC_CODESCHEMACOMPTABLE"].ToString();
                            vloClsLiaison.SC_NUMEROORDRE = row["SC_NUMEROORDRE"].ToString();
                            vloClsLiaison.TS_CODETYPESCHEMACOMPTABLE = row["TS_CODETYPESCHEMACOMPTABLE"].ToString();
                            vloClsLiaison.JO_CODEJOURNAL = row["JO_CODEJOURNAL"].ToString();
                            vloClsLiaison.CD_CODECONDITION = row["CD_CODECONDITION"].ToString();
                            vloClsLiaison.ML_CODEMONTANTCALCULER = row["ML_CODEMONTANTCALCULER"].ToString();
                            vloClsLiaison.SC_SENS = row["SC_SENS"].ToString();
                            vloClsLiaison.SC_COMPTABILISATIONJOURNAL = row["SC_COMPTABILISATIONJOURNAL"].ToString();
                            // SC_MONTANTNUMERIQUE is also kept as text; any formatting of the
                            // number is the one ToString gives for the column's type.
                            vloClsLiaison.SC_MONTANTNUMERIQUE = row["SC_MONTANTNUMERIQUE"].ToString();
                            vloClsLiaison.SC_BLOCAGECOMPTE = row["SC_BLOCAGECOMPTE"].ToString();
                            vloClsLiaison.SC_LIGNECACHEE = row["SC_LIGNECACHEE"].ToString();
                            vloClsLiaison.SC_AFFICHER = row["SC_AFFICHER"].ToString();
                            vloClsLiaison.PL_CODENUMCOMPTE = row["PL_CODENUMCOMPTE"].ToString();
                            vloClsLiaison.PL_CODENUMCOMPTE = row["PL_CODENUMCOMPTE"].ToString();
                            vloClsLiaison.SC_LIBELLE = row["SC_LIBELLE"].ToString();
                            vloClsLiaison.TS_CODETYPESCHEMACOMPTABLESUIVANT = row["TS_CODETYPESCHEMACOMPTABLESUIVANT"].ToString();
                            vloClsLiaison.SC_SENSBILLETAGE = row["SC_SENSBILLETAGE"].ToString();
                            // Every column name listed here must be present in the first table, or
                            // the indexer throws and the whole call returns one FALSE item.
                            vloClsLiaison.SC_SCHEMACOMPTABLECODE = row["SC_SCHEMACOMPTABLECODE"].ToString();


                            // Success status is set on each row object, so every returned schema
                            // line carries code "00".
                            vloClsLiaison.SL_CODEMESSAGE = "00";
                            vloClsLiaison.SL_RESULTAT = "TRUE";
                            vloClsLiaison.SL_MESSAGE = "Opération réalisée avec succès !!!";
                            vlisClsLiaison.Add(vloClsLiaison);
                        }
                    }
                    else
                    {
                        // No matching schema lines gives one item with code "99" and result
                        // "FALSE", with all schema fields left unset.
                        vloClsLiaison.SL_CODEMESSAGE = "99";
                        vloClsLiaison.SL_RESULTAT = "FALSE";
                        vloClsLiaison.SL_MESSAGE = "Aucun enregistrement trouvé !!!";
                        //Renvoyer le Code resultat 
                        vlisClsLiaison.Add(vloClsLiaison);
                    }
                }

                catch (SqlException ex)
                {
                    clsObjetRetour.SetValueMessage(false, ex.Message);
                    // On a SQL error the partial list is discarded and replaced with one item
                    // carrying the error text.
                    vlisClsLiaison = new List<clsSchemacomptable> { new clsSchemacomptable { SL_RESULTAT = "FALSE", SL_MESSAGE = ex.Message } };
                }
                catch (Exception ex)
                {
                    // Other exceptions, such as a missing column or an empty validation list, are
                    // reported the same way.
                    clsObjetRetour.SetValueMessage(false, ex.Message);
                    vlisClsLiaison = new List<clsSchemacomptable> { new clsSchemacomptable { SL_RESULTAT = "FALSE", SL_MESSAGE = ex.Message } };
                }
                finally
                {
                    // Ends the transaction opened above, passing the negation of OR_BOOLEEN.
                    clsDonnee.pvgTerminerTransaction(!clsObjetRetour.OR_BOOLEEN);
                }
                // Returns the row list, the "99" item or the exception item, depending on which
                // path the try block took.
                return vlisClsLiaison;
            }
        }
        #endregion Récupération de schemacomptable selon le schéma comptable
    }
}
