/*
 * Validates request fields, checks the working day against the database, and then runs either a
 * card print accounting or a tontine card creation inside a database transaction through the
 * business layer. Every operation first copies the AppSettings values OE_D and OE_X into the
 * shared clsDonnee. A failed check returns one clsMiccomptewebResultat built from the first entry
 * of a pvgMobileSystemeException message lookup. When all checks pass, the work runs between
 * pvgDemarrerTransaction and pvgTerminerTransaction, and any exception thrown there becomes a
 * FALSE result placed first in the list. The batch operation gives each parameter object its own
 * clsDonnee and clsObjetEnvoi and passes them to pvgCreationCarteTontineBis, which repeats the
 * creation checks on the objects it receives.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;

using WEB.WSTOOLS;


using TontineMobile.BOJ;
using TontineMobile.WSTOOLS;
using TontineMobile.WSBLL;
using System.Configuration;

namespace TontineMobile.WCF
{
    public partial class TontinewebClasse : ITontinewebClasse
    {
        /// <summary>
        /// Checks fields in a fixed order and returns at the first failure: day present, day
        /// accepted by pvgTestSiDate1, count query for agency and day, then language, MAC address,
        /// login, password, operator type and card code. Only when all pass does it pad the client
        /// code and call the business-layer pvgComptabilisationImpression inside a transaction. The
        /// value returned is always the first entry of a local list, which holds either one error
        /// entry or whatever the business layer placed first.
        /// </summary>
        public clsMiccomptewebResultat pvgComptabilisationImpression(string DATEJOURNEE, string AG_CODEAGENCE,
            string CL_CODECLIENT, string CT_CODECARTE,  
            string DI_DATEIMPRESSION, string OP_CODEOPERATEUR,
            string LG_CODELANGUE, string SL_LOGIN, string SL_MOTPASSE, 
            string TYPEOPERATEUR, string OS_MACADRESSE)
        {
            // clsObjetRetour holds the flag that decides the argument passed to
            // pvgTerminerTransaction; in this method only a FALSE first result, checked in the
            // finally block, changes it.
            clsObjetRetour clsObjetRetour = new clsObjetRetour();
            List<clsMiccomptewebResultat> mListeResultatweb = new List<clsMiccomptewebResultat>();
            Boolean trouve = false;


            clsObjetEnvoi clsObjetEnvoi = new clsObjetEnvoi();
            // Both settings are read on every call; AppSettings yields null for a missing key, and
            // that null is then copied into clsDonnee below.
            clsObjetEnvoi.OE_D = ConfigurationManager.AppSettings["OE_D"];
            clsObjetEnvoi.OE_X = ConfigurationManager.AppSettings["OE_X"];
            // These assignments come before any business-layer call because every later call,
            // including the error-message lookups, receives clsDonnee.
            clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
            clsDonnee.vogUtilisateur = clsObjetEnvoi.OE_X;

            List<clsMiccomptewebResultat> clsMiccomptewebResultat = new List<clsMiccomptewebResultat>();
            // The fixed code "03" is not changed anywhere in this method and is passed as the last
            // argument of the business-layer call.
            string CA_AUTORISATION = "03";


            // An empty or null print date becomes "01/01/1900", so the business layer always
            // receives a date string; this method never parses that string.
            if (string.IsNullOrEmpty(DI_DATEIMPRESSION))
            {
                DI_DATEIMPRESSION = "01/01/1900";
            }

            // verification et mise à jour de la journee en cours
            if (String.IsNullOrEmpty(DATEJOURNEE))
            {
                // Each rejection follows the same pattern: look up a message code in the request
                // language through pvgMobileSystemeException, copy the code, result and message
                // from the first entry, and return that one entry. The lookup must return at least
                // one item, or indexing [0] throws.
                clsMiccomptewebResultat clsMiccomptewebResultat2 = new clsMiccomptewebResultat();
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                mListeResultatweb = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0014", "01");
                clsMiccomptewebResultat2.SL_CODEMESSAGE = mListeResultatweb[0].SL_CODEMESSAGE;
                clsMiccomptewebResultat2.SL_RESULTAT = mListeResultatweb[0].SL_RESULTAT;
                clsMiccomptewebResultat2.SL_MESSAGE = mListeResultatweb[0].SL_MESSAGE;
                clsMiccomptewebResultat.Add(clsMiccomptewebResultat2);
                return clsMiccomptewebResultat[0];
            }
            else if (!WEB.WSTOOLS.clsDate.ClasseDate.pvgTestSiDate1(DATEJOURNEE))
            {
                // Reached only with a non-empty day; when pvgTestSiDate1 rejects the string, code
                // MSB0015 is used instead of MSB0014.
                clsMiccomptewebResultat clsMiccomptewebResultat2 = new clsMiccomptewebResultat();
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                mListeResultatweb = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0015", "01");
                clsMiccomptewebResultat2.SL_CODEMESSAGE = mListeResultatweb[0].SL_CODEMESSAGE;
                clsMiccomptewebResultat2.SL_RESULTAT = mListeResultatweb[0].SL_RESULTAT;
                clsMiccomptewebResultat2.SL_MESSAGE = mListeResultatweb[0].SL_MESSAGE;
                clsMiccomptewebResultat.Add(clsMiccomptewebResultat2);
                return clsMiccomptewebResultat[0];
            }
            else
            {
                // The day is checked against the database before any other field. A request with
                // an unknown day and an empty login therefore gets GNE0076, not MSB0003.
                clsJourneetravailWSBLL clsJourneetravailWSBLL = new clsJourneetravailWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                // The agency and day are written onto clsObjetEnvoi because the count query below
                // reads them from that object.
                clsObjetEnvoi.OE_A = AG_CODEAGENCE;
                // DateTime.Parse uses the current culture. A string it cannot parse throws
                // FormatException here, outside any try block, and no transaction has been started
                // at that point.
                clsObjetEnvoi.OE_J = DateTime.Parse(DATEJOURNEE);
                // The count comes back as a string, and only the exact text "0" rejects the
                // request; any other value lets validation continue to the remaining fields.
                if (clsJourneetravailWSBLL.pvgValeurScalaireRequeteCount2(clsDonnee, clsObjetEnvoi) == "0")
                {
                    clsMiccomptewebResultat clsMiccomptewebResultat2 = new clsMiccomptewebResultat();
                    clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    mListeResultatweb = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "GNE0076", "01");
                    clsMiccomptewebResultat2.SL_CODEMESSAGE = mListeResultatweb[0].SL_CODEMESSAGE;
                    clsMiccomptewebResultat2.SL_RESULTAT = mListeResultatweb[0].SL_RESULTAT;
                    clsMiccomptewebResultat2.SL_MESSAGE = mListeResultatweb[0].SL_MESSAGE;
                    clsMiccomptewebResultat.Add(clsMiccomptewebResultat2);
                    return clsMiccomptewebResultat[0];
                }
                // Language is checked only after the database lookup. When it is empty, the lookup
                // for MSB0255 receives that same empty language code.
                if (String.IsNullOrEmpty(LG_CODELANGUE))
                {
                    clsMiccomptewebResultat clsMiccomptewebResultat2 = new clsMiccomptewebResultat();
                    clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    mListeResultatweb = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0255", "01");
                    clsMiccomptewebResultat2.SL_CODEMESSAGE = mListeResultatweb[0].SL_CODEMESSAGE;
                    clsMiccomptewebResultat2.SL_RESULTAT = mListeResultatweb[0].SL_RESULTAT;
                    clsMiccomptewebResultat2.SL_MESSAGE = mListeResultatweb[0].SL_MESSAGE;
                    clsMiccomptewebResultat.Add(clsMiccomptewebResultat2);
                    return clsMiccomptewebResultat[0];
                }
                else if (String.IsNullOrEmpty(OS_MACADRESSE))
                {
                    clsMiccomptewebResultat clsMiccomptewebResultat2 = new clsMiccomptewebResultat();
                    clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    mListeResultatweb = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0241", "01");
                    clsMiccomptewebResultat2.SL_CODEMESSAGE = mListeResultatweb[0].SL_CODEMESSAGE;
                    clsMiccomptewebResultat2.SL_RESULTAT = mListeResultatweb[0].SL_RESULTAT;
                    clsMiccomptewebResultat2.SL_MESSAGE = mListeResultatweb[0].SL_MESSAGE;
                    clsMiccomptewebResultat.Add(clsMiccomptewebResultat2);
                    return clsMiccomptewebResultat[0];
                }
                else if (String.IsNullOrEmpty(SL_LOGIN))
                {
                    clsMiccomptewebResultat clsMiccomptewebResultat2 = new clsMiccomptewebResultat();
                    clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    mListeResultatweb = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0003", "01");
                    clsMiccomptewebResultat2.SL_CODEMESSAGE = mListeResultatweb[0].SL_CODEMESSAGE;
                    clsMiccomptewebResultat2.SL_RESULTAT = mListeResultatweb[0].SL_RESULTAT;
                    clsMiccomptewebResultat2.SL_MESSAGE = mListeResultatweb[0].SL_MESSAGE;
                    clsMiccomptewebResultat.Add(clsMiccomptewebResultat2);
                    return clsMiccomptewebResultat[0];
                }
                else if (String.IsNullOrEmpty(SL_MOTPASSE))
                {
                    clsMiccomptewebResultat clsMiccomptewebResultat2 = new clsMiccomptewebResultat();
                    clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    mListeResultatweb = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0004", "01");
                    clsMiccomptewebResultat2.SL_CODEMESSAGE = mListeResultatweb[0].SL_CODEMESSAGE;
                    clsMiccomptewebResultat2.SL_RESULTAT = mListeResultatweb[0].SL_RESULTAT;
                    clsMiccomptewebResultat2.SL_MESSAGE = mListeResultatweb[0].SL_MESSAGE;
                    clsMiccomptewebResultat.Add(clsMiccomptewebResultat2);
                    return clsMiccomptewebResultat[0];
                }
                else if (String.IsNullOrEmpty(TYPEOPERATEUR))
                {
                    clsMiccomptewebResultat clsMiccomptewebResultat2 = new clsMiccomptewebResultat();
                    clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    mListeResultatweb = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0236", "01");
                    clsMiccomptewebResultat2.SL_CODEMESSAGE = mListeResultatweb[0].SL_CODEMESSAGE;
                    clsMiccomptewebResultat2.SL_RESULTAT = mListeResultatweb[0].SL_RESULTAT;
                    clsMiccomptewebResultat2.SL_MESSAGE = mListeResultatweb[0].SL_MESSAGE;
                    clsMiccomptewebResultat.Add(clsMiccomptewebResultat2);
                    return clsMiccomptewebResultat[0];
                }
                else if (String.IsNullOrEmpty(CT_CODECARTE))
                {
                    clsMiccomptewebResultat clsMiccomptewebResultat2 = new clsMiccomptewebResultat();
                    clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    mListeResultatweb = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0157", "01");
                    clsMiccomptewebResultat2.SL_CODEMESSAGE = mListeResultatweb[0].SL_CODEMESSAGE;
                    clsMiccomptewebResultat2.SL_RESULTAT = mListeResultatweb[0].SL_RESULTAT;
                    clsMiccomptewebResultat2.SL_MESSAGE = mListeResultatweb[0].SL_MESSAGE;
                    clsMiccomptewebResultat.Add(clsMiccomptewebResultat2);
                    return clsMiccomptewebResultat[0];
                }
                else
                {
                    // A missing client code becomes "0", so the formatting below yields all zeros
                    // instead of failing on an empty string.
                    if (String.IsNullOrEmpty(CL_CODECLIENT))
                    {
                        CL_CODECLIENT = "0";
                    }
                    // double.Parse with a custom format pads to eight digits. For example, "123"
                    // gives "00000123" and "0" gives "00000000". A value longer than eight digits
                    // is kept whole, and "12.6" rounds to "00000013". Non-numeric text throws
                    // here, before the try block, so no transaction is opened.
                    CL_CODECLIENT = string.Format("{0:00000000}", double.Parse(CL_CODECLIENT));
                    // pvgDemarrerTransaction sits inside the try, so a failure to open the
                    // transaction is also caught and reported as a FALSE entry, and the finally
                    // block still calls pvgTerminerTransaction.
                    try
                    {
                        //debut transaction
                        clsDonnee.pvgDemarrerTransaction();

                        // The list returned by the business layer replaces the empty local list;
                        // on success, its first entry is what the caller receives.
                        clsMiccomptewebResultat = clsTontinewebWSBLL.pvgComptabilisationImpression(clsDonnee, AG_CODEAGENCE, CL_CODECLIENT,
                            CT_CODECARTE, DATEJOURNEE, 
                           DI_DATEIMPRESSION,
                            OP_CODEOPERATEUR, LG_CODELANGUE, CA_AUTORISATION);
                    }
                    catch (System.Data.SqlClient.SqlException clsSqlException)
                    {
                        // When the call throws, the local list is still the empty one created at
                        // the start, so Insert(0, ...) makes this entry the only one.
                        // SL_CODEMESSAGE is left unset and the SQL error text becomes the message.
                        clsMiccomptewebResultat clsMiccomptewebResultat1 = new clsMiccomptewebResultat();
                        clsMiccomptewebResultat1.SL_RESULTAT = "FALSE";
                        clsMiccomptewebResultat1.SL_MESSAGE = clsSqlException.Message;
                        clsMiccomptewebResultat.Insert(0, clsMiccomptewebResultat1);
                        trouve = true;
                    }
                    catch (Exception ex)
                    {
                        // Any other exception produces the same FALSE entry carrying its own
                        // message. It is caught after SqlException because C# requires the more
                        // specific catch to come first.
                        clsMiccomptewebResultat clsMiccomptewebResultat1 = new clsMiccomptewebResultat();
                        clsMiccomptewebResultat1.SL_RESULTAT = "FALSE";
                        clsMiccomptewebResultat1.SL_MESSAGE = ex.Message;
                        clsMiccomptewebResultat.Insert(0, clsMiccomptewebResultat1);
                        trouve = true;
                    }
                    finally
                    {
                        // The transaction outcome depends only on the first entry. A FALSE there,
                        // whether from a caught exception or from the business layer itself, sets
                        // OR_BOOLEEN to false, so pvgTerminerTransaction receives true. An empty
                        // list from the business layer makes [0] throw inside finally.
                        if (clsMiccomptewebResultat[0].SL_RESULTAT == "FALSE") clsObjetRetour.SetValue(false);
                        clsDonnee.pvgTerminerTransaction(!clsObjetRetour.OR_BOOLEEN);
                    }
                    // Only the first entry is returned; any further entries from the business
                    // layer are not sent back to the caller.
                    return clsMiccomptewebResultat[0];
                }
            }
        }



        /// <summary>
        /// Uses the same validation and transaction pattern as the print operation, but checks the
        /// saver id first and skips the operator-type and card-code checks. It passes the card
        /// fields, amounts and durations to the business-layer pvgCreationCarteTontine as strings,
        /// without parsing them here. SL_LOGIN, SL_MOTPASSE and OS_MACADRESSE are only tested for
        /// emptiness and are not forwarded.
        /// </summary>
        public clsMiccomptewebResultat pvgCreationCarteTontine(string LG_CODELANGUE, string AG_CODEAGENCE,
                                                                string OP_CODEOPERATEUR, string EJ_IDEPARGNANTJOURNALIER,
                                                                string DATEJOURNEE, string CM_IDCOMMERCIAL, string MI_VALEUR,
                                                                string TY_CODETYPECARTE, string CT_IDCARTECARNET,
                                                                string CT_DUREE, string PE_CODEPERIODICITE,
                                                                string TC_CODECARTETYPECARNET, string SL_LOGIN, string SL_MOTPASSE,
                                                                string OS_MACADRESSE, string TYPEOPERATION)
        {

            // The flag in clsObjetRetour changes only when the first result is FALSE, which
            // decides the argument given to pvgTerminerTransaction.
            clsObjetRetour clsObjetRetour = new clsObjetRetour();
            List<clsMiccomptewebResultat> mListeResultatweb = new List<clsMiccomptewebResultat>();
            Boolean trouve = false;


            clsObjetEnvoi clsObjetEnvoi = new clsObjetEnvoi();
            // The settings are read on every call, so the key and user written into the shared
            // clsDonnee reflect the current configuration.
            clsObjetEnvoi.OE_D = ConfigurationManager.AppSettings["OE_D"];
            clsObjetEnvoi.OE_X = ConfigurationManager.AppSettings["OE_X"];
            clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
            clsDonnee.vogUtilisateur = clsObjetEnvoi.OE_X;
            // verification et mise à jour de la journee en cours
            #region "Verification des champs"
            List<clsMiccomptewebResultat> clsMiccomptewebResultat = new List<clsMiccomptewebResultat>();

            // The saver id is checked even before the day. Message code MSB0014 is looked up for
            // its code and result, but the message text is replaced by a fixed French sentence
            // that ignores LG_CODELANGUE.
            if (String.IsNullOrEmpty(EJ_IDEPARGNANTJOURNALIER))
            {
                clsMiccomptewebResultat clsMiccomptewebResultat2 = new clsMiccomptewebResultat();
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                mListeResultatweb = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0014", "01");
                clsMiccomptewebResultat2.SL_CODEMESSAGE = mListeResultatweb[0].SL_CODEMESSAGE;
                clsMiccomptewebResultat2.SL_RESULTAT = mListeResultatweb[0].SL_RESULTAT;
                clsMiccomptewebResultat2.SL_MESSAGE = "Le client est obligatoire !!!";
                clsMiccomptewebResultat.Add(clsMiccomptewebResultat2);
                return clsMiccomptewebResultat[0];
            }
            // This check is not chained with an else to the one above, but that branch always
            // returns, so the order of checks is unchanged.
            if (String.IsNullOrEmpty(DATEJOURNEE))
            {
                clsMiccomptewebResultat clsMiccomptewebResultat2 = new clsMiccomptewebResultat();
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                mListeResultatweb = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0014", "01");
                clsMiccomptewebResultat2.SL_CODEMESSAGE = mListeResultatweb[0].SL_CODEMESSAGE;
                clsMiccomptewebResultat2.SL_RESULTAT = mListeResultatweb[0].SL_RESULTAT;
                clsMiccomptewebResultat2.SL_MESSAGE = mListeResultatweb[0].SL_MESSAGE;
                clsMiccomptewebResultat.Add(clsMiccomptewebResultat2);
                return clsMiccomptewebResultat[0];
            }
            else if (!WEB.WSTOOLS.clsDate.ClasseDate.pvgTestSiDate1(DATEJOURNEE))
            {
                // A day that pvgTestSiDate1 rejects never reaches DateTime.Parse below.
                clsMiccomptewebResultat clsMiccomptewebResultat2 = new clsMiccomptewebResultat();
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                mListeResultatweb = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0015", "01");
                clsMiccomptewebResultat2.SL_CODEMESSAGE = mListeResultatweb[0].SL_CODEMESSAGE;
                clsMiccomptewebResultat2.SL_RESULTAT = mListeResultatweb[0].SL_RESULTAT;
                clsMiccomptewebResultat2.SL_MESSAGE = mListeResultatweb[0].SL_MESSAGE;
                clsMiccomptewebResultat.Add(clsMiccomptewebResultat2);
                return clsMiccomptewebResultat[0];
            }
            else
            {
                clsJourneetravailWSBLL clsJourneetravailWSBLL = new clsJourneetravailWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                // An empty AG_CODEAGENCE is not rejected before this query; it is written onto
                // clsObjetEnvoi and used as is.
                clsObjetEnvoi.OE_A = AG_CODEAGENCE;
                clsObjetEnvoi.OE_J = DateTime.Parse(DATEJOURNEE);
                // Only the exact string "0" from the count query produces GNE0076; any other
                // result moves on to the field checks.
                if (clsJourneetravailWSBLL.pvgValeurScalaireRequeteCount2(clsDonnee, clsObjetEnvoi) == "0")
                {
                    clsMiccomptewebResultat clsMiccomptewebResultat2 = new clsMiccomptewebResultat();
                    clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    mListeResultatweb = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "GNE0076", "01");
                    clsMiccomptewebResultat2.SL_CODEMESSAGE = mListeResultatweb[0].SL_CODEMESSAGE;
                    clsMiccomptewebResultat2.SL_RESULTAT = mListeResultatweb[0].SL_RESULTAT;
                    clsMiccomptewebResultat2.SL_MESSAGE = mListeResultatweb[0].SL_MESSAGE;
                    clsMiccomptewebResultat.Add(clsMiccomptewebResultat2);
                    return clsMiccomptewebResultat[0];
                }
                else if (String.IsNullOrEmpty(LG_CODELANGUE))
                {
                    // The MSB0255 lookup is made with the empty language code that caused this
                    // branch.
                    clsMiccomptewebResultat clsMiccomptewebResultat2 = new clsMiccomptewebResultat();
                    clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    mListeResultatweb = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0255", "01");
                    clsMiccomptewebResultat2.SL_CODEMESSAGE = mListeResultatweb[0].SL_CODEMESSAGE;
                    clsMiccomptewebResultat2.SL_RESULTAT = mListeResultatweb[0].SL_RESULTAT;
                    clsMiccomptewebResultat2.SL_MESSAGE = mListeResultatweb[0].SL_MESSAGE;
                    clsMiccomptewebResultat.Add(clsMiccomptewebResultat2);
                    return clsMiccomptewebResultat[0];
                }
                else if (String.IsNullOrEmpty(OS_MACADRESSE))
                {
                    clsMiccomptewebResultat clsMiccomptewebResultat2 = new clsMiccomptewebResultat();
                    clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    mListeResultatweb = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0241", "01");
                    clsMiccomptewebResultat2.SL_CODEMESSAGE = mListeResultatweb[0].SL_CODEMESSAGE;
                    clsMiccomptewebResultat2.SL_RESULTAT = mListeResultatweb[0].SL_RESULTAT;
                    clsMiccomptewebResultat2.SL_MESSAGE = mListeResultatweb[0].SL_MESSAGE;
                    clsMiccomptewebResultat.Add(clsMiccomptewebResultat2);
                    return clsMiccomptewebResultat[0];
                }
                else if (String.IsNullOrEmpty(SL_LOGIN))
                {
                    // The login and password are required but never checked against stored values
                    // in this method.
                    clsMiccomptewebResultat clsMiccomptewebResultat2 = new clsMiccomptewebResultat();
                    clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    mListeResultatweb = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0003", "01");
                    clsMiccomptewebResultat2.SL_CODEMESSAGE = mListeResultatweb[0].SL_CODEMESSAGE;
                    clsMiccomptewebResultat2.SL_RESULTAT = mListeResultatweb[0].SL_RESULTAT;
                    clsMiccomptewebResultat2.SL_MESSAGE = mListeResultatweb[0].SL_MESSAGE;
                    clsMiccomptewebResultat.Add(clsMiccomptewebResultat2);
                    return clsMiccomptewebResultat[0];
                }
                else if (String.IsNullOrEmpty(SL_MOTPASSE))
                {
                    clsMiccomptewebResultat clsMiccomptewebResultat2 = new clsMiccomptewebResultat();
                    clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    mListeResultatweb = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0004", "01");
                    clsMiccomptewebResultat2.SL_CODEMESSAGE = mListeResultatweb[0].SL_CODEMESSAGE;
                    clsMiccomptewebResultat2.SL_RESULTAT = mListeResultatweb[0].SL_RESULTAT;
                    clsMiccomptewebResultat2.SL_MESSAGE = mListeResultatweb[0].SL_MESSAGE;
                    clsMiccomptewebResultat.Add(clsMiccomptewebResultat2);
                    return clsMiccomptewebResultat[0];
                }
            
                #endregion
                else
                {
                    // The transaction opens inside the try, so an exception from
                    // pvgDemarrerTransaction also ends up as a FALSE first entry.
                    try
                    {
                        //debut transaction
                        clsDonnee.pvgDemarrerTransaction();

                        // TYPEOPERATION and every card field are passed through unchanged. The
                        // list that comes back replaces the empty local list.
                        clsMiccomptewebResultat = clsTontinewebWSBLL.pvgCreationCarteTontine(clsDonnee,LG_CODELANGUE,AG_CODEAGENCE,OP_CODEOPERATEUR,
                                                                                            EJ_IDEPARGNANTJOURNALIER,DATEJOURNEE,CM_IDCOMMERCIAL,
                                                                                            MI_VALEUR,TY_CODETYPECARTE,CT_IDCARTECARNET,
                                                                                            CT_DUREE,PE_CODEPERIODICITE,TC_CODECARTETYPECARNET,TYPEOPERATION
                                                                                            );
                    }
                    catch (System.Data.SqlClient.SqlException clsSqlException)
                    {
                        // If the call threw, the local list is still empty, so this error becomes
                        // its only entry; SL_CODEMESSAGE stays unset.
                        clsMiccomptewebResultat clsMiccomptewebResultat1 = new clsMiccomptewebResultat();
                        clsMiccomptewebResultat1.SL_RESULTAT = "FALSE";
                        clsMiccomptewebResultat1.SL_MESSAGE = clsSqlException.Message;
                        clsMiccomptewebResultat.Insert(0, clsMiccomptewebResultat1);
                        trouve = true;
                    }
                    catch (Exception ex)
                    {
                        // Other exceptions get the same FALSE shape with their own message.
                        clsMiccomptewebResultat clsMiccomptewebResultat1 = new clsMiccomptewebResultat();
                        clsMiccomptewebResultat1.SL_RESULTAT = "FALSE";
                        clsMiccomptewebResultat1.SL_MESSAGE = ex.Message;
                        clsMiccomptewebResultat.Insert(0, clsMiccomptewebResultat1);
                        trouve = true;
                    }
                    finally
                    {
                        // A FALSE first entry makes the argument passed to pvgTerminerTransaction
                        // true. If the business layer returned an empty list without throwing, [0]
                        // throws here.
                        if (clsMiccomptewebResultat[0].SL_RESULTAT == "FALSE") clsObjetRetour.SetValue(false);
                        clsDonnee.pvgTerminerTransaction(!clsObjetRetour.OR_BOOLEEN);
                    }
                }
            }
            // Every rejection returns inside the if chain, so this statement is reached only after
            // the transaction block and returns that block's first entry.
            return clsMiccomptewebResultat[0];
            
        }

        /// <summary>
        /// Processes a batch of card creations one item at a time and returns a single result. A
        /// null list throws at the foreach. An empty list returns a new result with none of its
        /// fields set by this method.
        /// </summary>
        public clsMiccomptewebResultat pvgCreationCarteTontineDiffere(List<clsParametreCartediffere> Objet)
        {
            // This object is what the caller receives unless an item result replaces it. Its
            // SL_RESULTAT starts unset, so the first item always replaces it.
            clsMiccomptewebResultat clsMiccomptewebResultat = new clsMiccomptewebResultat();

            foreach(clsParametreCartediffere clsParametreCartediffere in Objet){

            // This assigns the class-level clsDonnee, so each item gets a fresh instance. After
            // the loop, the field still holds the instance used for the last item, and the other
            // operations in this class read that field.
            clsDonnee = new TontineMobile.WSTOOLS.clsDonnee();
            #region CRYPTAGE  et ENCRYPTAGE 1: KEY  2:VALUE
            // A new clsObjetEnvoi for each item keeps the agency and day written by one item's
            // count query from carrying over to the next.
            clsObjetEnvoi clsObjetEnvoi = new clsObjetEnvoi();
            clsObjetEnvoi.OE_D = ConfigurationManager.AppSettings["OE_D"];
            clsObjetEnvoi.OE_X = ConfigurationManager.AppSettings["OE_X"];
            // The key and user are set here because pvgCreationCarteTontineBis does not read
            // configuration itself; it relies on the objects it is given.
            clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
            clsDonnee.vogUtilisateur = clsObjetEnvoi.OE_X;
            #endregion

           
                 // Each item goes through its own pvgDemarrerTransaction and
                 // pvgTerminerTransaction pair inside pvgCreationCarteTontineBis. A failing item
                 // therefore does not change what was already passed to pvgTerminerTransaction for
                 // earlier items, and later items still run after a failure.
                 clsMiccomptewebResultat clsMiccomptewebResultatCarte = pvgCreationCarteTontineBis(clsParametreCartediffere.LG_CODELANGUE,clsParametreCartediffere.AG_CODEAGENCE,clsParametreCartediffere.OP_CODEOPERATEUR,
                                                                                            clsParametreCartediffere.EJ_IDEPARGNANTJOURNALIER,clsParametreCartediffere.DATEJOURNEE,clsParametreCartediffere.CM_IDCOMMERCIAL,
                                                                                            clsParametreCartediffere.MI_VALEUR,clsParametreCartediffere.TY_CODETYPECARTE,clsParametreCartediffere.CT_IDCARTECARNET,
                                                                                            clsParametreCartediffere.CT_DUREE,clsParametreCartediffere.PE_CODEPERIODICITE,clsParametreCartediffere.TC_CODECARTETYPECARNET,clsParametreCartediffere.SL_LOGIN,clsParametreCartediffere.SL_MOTPASSE,clsParametreCartediffere.OS_MACADRESSE,clsParametreCartediffere.TYPEOPERATION,clsDonnee,clsObjetEnvoi
                                                                                            );
                 //Le premier echec du lot reste la reponse
                 if (clsMiccomptewebResultat.SL_RESULTAT != "FALSE") clsMiccomptewebResultat = clsMiccomptewebResultatCarte;


            }
            // For example, with three items whose results are TRUE, FALSE and TRUE, the second
            // result is kept and the third is ignored. If no item returns FALSE, the last item's
            // result is returned.
            return clsMiccomptewebResultat;
        }
        
        
        /// <summary>
        /// Runs the same checks and creation call as pvgCreationCarteTontine, but on the clsDonnee
        /// and clsObjetEnvoi supplied by the caller instead of building them. The caller must
        /// already have set OE_D and the user on them, as the batch loop does. Inside this method
        /// the clsDonnee parameter hides the class-level field of the same name.
        /// </summary>
        public clsMiccomptewebResultat pvgCreationCarteTontineBis(string LG_CODELANGUE, string AG_CODEAGENCE,
                                                                string OP_CODEOPERATEUR, string EJ_IDEPARGNANTJOURNALIER,
                                                                string DATEJOURNEE, string CM_IDCOMMERCIAL, string MI_VALEUR,
                                                                string TY_CODETYPECARTE, string CT_IDCARTECARNET,
                                                                string CT_DUREE, string PE_CODEPERIODICITE,
                                                                string TC_CODECARTETYPECARNET, string SL_LOGIN, string SL_MOTPASSE,
                                                                string OS_MACADRESSE, string TYPEOPERATION, TontineMobile.WSTOOLS.clsDonnee clsDonnee,
                                                                clsObjetEnvoi clsObjetEnvoi)
        {

            // clsObjetRetour is local to each call, so one batch item's failure flag cannot affect
            // the next item's transaction outcome.
            clsObjetRetour clsObjetRetour = new clsObjetRetour();
            List<clsMiccomptewebResultat> mListeResultatweb = new List<clsMiccomptewebResultat>();
            Boolean trouve = false;           
            // verification et mise à jour de la journee en cours
            #region "Verification des champs"
            List<clsMiccomptewebResultat> clsMiccomptewebResultat = new List<clsMiccomptewebResultat>();

            // The saver id is checked first; the MSB0014 code and result are kept, but the message
            // is replaced by a fixed French sentence.
            if (String.IsNullOrEmpty(EJ_IDEPARGNANTJOURNALIER))
            {
                clsMiccomptewebResultat clsMiccomptewebResultat2 = new clsMiccomptewebResultat();
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                mListeResultatweb = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0014", "01");
                clsMiccomptewebResultat2.SL_CODEMESSAGE = mListeResultatweb[0].SL_CODEMESSAGE;
                clsMiccomptewebResultat2.SL_RESULTAT = mListeResultatweb[0].SL_RESULTAT;
                clsMiccomptewebResultat2.SL_MESSAGE = "Le client est obligatoire !!!";
                clsMiccomptewebResultat.Add(clsMiccomptewebResultat2);
                return clsMiccomptewebResultat[0];
            }
            // A missing day returns before the caller's clsObjetEnvoi is modified.
            if (String.IsNullOrEmpty(DATEJOURNEE))
            {
                clsMiccomptewebResultat clsMiccomptewebResultat2 = new clsMiccomptewebResultat();
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                mListeResultatweb = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0014", "01");
                clsMiccomptewebResultat2.SL_CODEMESSAGE = mListeResultatweb[0].SL_CODEMESSAGE;
                clsMiccomptewebResultat2.SL_RESULTAT = mListeResultatweb[0].SL_RESULTAT;
                clsMiccomptewebResultat2.SL_MESSAGE = mListeResultatweb[0].SL_MESSAGE;
                clsMiccomptewebResultat.Add(clsMiccomptewebResultat2);
                return clsMiccomptewebResultat[0];
            }
            else if (!WEB.WSTOOLS.clsDate.ClasseDate.pvgTestSiDate1(DATEJOURNEE))
            {
                // A day rejected by pvgTestSiDate1 is reported with MSB0015 and never reaches
                // DateTime.Parse.
                clsMiccomptewebResultat clsMiccomptewebResultat2 = new clsMiccomptewebResultat();
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                mListeResultatweb = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0015", "01");
                clsMiccomptewebResultat2.SL_CODEMESSAGE = mListeResultatweb[0].SL_CODEMESSAGE;
                clsMiccomptewebResultat2.SL_RESULTAT = mListeResultatweb[0].SL_RESULTAT;
                clsMiccomptewebResultat2.SL_MESSAGE = mListeResultatweb[0].SL_MESSAGE;
                clsMiccomptewebResultat.Add(clsMiccomptewebResultat2);
                return clsMiccomptewebResultat[0];
            }
            else
            {

                // OE_A and OE_J are written onto the caller's clsObjetEnvoi, so after this call
                // that object carries this request's agency and day.
                clsJourneetravailWSBLL clsJourneetravailWSBLL = new clsJourneetravailWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsObjetEnvoi.OE_A = AG_CODEAGENCE;
                // Parsing uses the current culture, and a FormatException here is not caught by
                // this method or by the batch loop.
                clsObjetEnvoi.OE_J = DateTime.Parse(DATEJOURNEE);
                // Only the exact string "0" rejects the item with GNE0076.
                if (clsJourneetravailWSBLL.pvgValeurScalaireRequeteCount2(clsDonnee, clsObjetEnvoi) == "0")
                {
                    clsMiccomptewebResultat clsMiccomptewebResultat2 = new clsMiccomptewebResultat();
                    clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    mListeResultatweb = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "GNE0076", "01");
                    clsMiccomptewebResultat2.SL_CODEMESSAGE = mListeResultatweb[0].SL_CODEMESSAGE;
                    clsMiccomptewebResultat2.SL_RESULTAT = mListeResultatweb[0].SL_RESULTAT;
                    clsMiccomptewebResultat2.SL_MESSAGE = mListeResultatweb[0].SL_MESSAGE;
                    clsMiccomptewebResultat.Add(clsMiccomptewebResultat2);
                    return clsMiccomptewebResultat[0];
                }
                else if (String.IsNullOrEmpty(LG_CODELANGUE))
                {
                    // The MSB0255 lookup uses the empty language code that triggered this branch.
                    clsMiccomptewebResultat clsMiccomptewebResultat2 = new clsMiccomptewebResultat();
                    clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    mListeResultatweb = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0255", "01");
                    clsMiccomptewebResultat2.SL_CODEMESSAGE = mListeResultatweb[0].SL_CODEMESSAGE;
                    clsMiccomptewebResultat2.SL_RESULTAT = mListeResultatweb[0].SL_RESULTAT;
                    clsMiccomptewebResultat2.SL_MESSAGE = mListeResultatweb[0].SL_MESSAGE;
                    clsMiccomptewebResultat.Add(clsMiccomptewebResultat2);
                    return clsMiccomptewebResultat[0];
                }
                else if (String.IsNullOrEmpty(OS_MACADRESSE))
                {
                    // The MAC address, login and password are tested only for emptiness and are
                    // not forwarded to the business layer.
                    clsMiccomptewebResultat clsMiccomptewebResultat2 = new clsMiccomptewebResultat();
                    clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    mListeResultatweb = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0241", "01");
                    clsMiccomptewebResultat2.SL_CODEMESSAGE = mListeResultatweb[0].SL_CODEMESSAGE;
                    clsMiccomptewebResultat2.SL_RESULTAT = mListeResultatweb[0].SL_RESULTAT;
                    clsMiccomptewebResultat2.SL_MESSAGE = mListeResultatweb[0].SL_MESSAGE;
                    clsMiccomptewebResultat.Add(clsMiccomptewebResultat2);
                    return clsMiccomptewebResultat[0];
                }
                else if (String.IsNullOrEmpty(SL_LOGIN))
                {
                    clsMiccomptewebResultat clsMiccomptewebResultat2 = new clsMiccomptewebResultat();
                    clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    mListeResultatweb = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0003", "01");
                    clsMiccomptewebResultat2.SL_CODEMESSAGE = mListeResultatweb[0].SL_CODEMESSAGE;
                    clsMiccomptewebResultat2.SL_RESULTAT = mListeResultatweb[0].SL_RESULTAT;
                    clsMiccomptewebResultat2.SL_MESSAGE = mListeResultatweb[0].SL_MESSAGE;
                    clsMiccomptewebResultat.Add(clsMiccomptewebResultat2);
                    return clsMiccomptewebResultat[0];
                }
                else if (String.IsNullOrEmpty(SL_MOTPASSE))
                {
                    clsMiccomptewebResultat clsMiccomptewebResultat2 = new clsMiccomptewebResultat();
                    clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    mListeResultatweb = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0004", "01");
                    clsMiccomptewebResultat2.SL_CODEMESSAGE = mListeResultatweb[0].SL_CODEMESSAGE;
                    clsMiccomptewebResultat2.SL_RESULTAT = mListeResultatweb[0].SL_RESULTAT;
                    clsMiccomptewebResultat2.SL_MESSAGE = mListeResultatweb[0].SL_MESSAGE;
                    clsMiccomptewebResultat.Add(clsMiccomptewebResultat2);
                    return clsMiccomptewebResultat[0];
                }

                #endregion
                else
                {
                    // The transaction is started on the clsDonnee passed in, so the caller's
                    // instance carries the transaction for this item.
                    try
                    {
                        //debut transaction
                        clsDonnee.pvgDemarrerTransaction();

                        // The business layer receives the same clsDonnee on which the transaction
                        // was just started. Its returned list replaces the empty local list.
                        clsMiccomptewebResultat = clsTontinewebWSBLL.pvgCreationCarteTontine(clsDonnee, LG_CODELANGUE, AG_CODEAGENCE, OP_CODEOPERATEUR,
                                                                                            EJ_IDEPARGNANTJOURNALIER, DATEJOURNEE, CM_IDCOMMERCIAL,
                                                                                            MI_VALEUR, TY_CODETYPECARTE, CT_IDCARTECARNET,
                                                                                            CT_DUREE, PE_CODEPERIODICITE, TC_CODECARTETYPECARNET, TYPEOPERATION
                                                                                            );
                    }
                    catch (System.Data.SqlClient.SqlException clsSqlException)
                    {
                        // If the call threw, the local list is still empty, so this FALSE entry
                        // becomes the only one; the batch loop then keeps it as the batch result.
                        clsMiccomptewebResultat clsMiccomptewebResultat1 = new clsMiccomptewebResultat();
                        clsMiccomptewebResultat1.SL_RESULTAT = "FALSE";
                        clsMiccomptewebResultat1.SL_MESSAGE = clsSqlException.Message;
                        clsMiccomptewebResultat.Insert(0, clsMiccomptewebResultat1);
                        trouve = true;
                    }
                    catch (Exception ex)
                    {
                        // Any non-SQL exception yields the same FALSE entry with its message.
                        clsMiccomptewebResultat clsMiccomptewebResultat1 = new clsMiccomptewebResultat();
                        clsMiccomptewebResultat1.SL_RESULTAT = "FALSE";
                        clsMiccomptewebResultat1.SL_MESSAGE = ex.Message;
                        clsMiccomptewebResultat.Insert(0, clsMiccomptewebResultat1);
                        trouve = true;
                    }
                    finally
                    {
                        // A FALSE first entry sets OR_BOOLEEN to false, so pvgTerminerTransaction
                        // on the caller's clsDonnee receives true.
                        if (clsMiccomptewebResultat[0].SL_RESULTAT == "FALSE") clsObjetRetour.SetValue(false);
                        clsDonnee.pvgTerminerTransaction(!clsObjetRetour.OR_BOOLEEN);
                    }
                }
            }
            // Returns only the first entry; the batch loop compares its SL_RESULTAT with "FALSE"
            // to decide whether it replaces the running result.
            return clsMiccomptewebResultat[0];

        }
    }
}
