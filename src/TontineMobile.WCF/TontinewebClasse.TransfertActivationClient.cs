/*
 * Exposes two service operations that change who holds a tontine client or whether the client is
 * active, checking the request before any business call. Each operation copies two app settings
 * into the shared clsDonnee, then runs a fixed chain of checks in which the first failure returns
 * a single clsMiccomptewebResultat built from pvgMobileSystemeException. The checks cover required
 * fields, the date, the working day found for the agency and date, and the caller's credentials.
 * Only after every check passes does it open a transaction on clsDonnee, validate the login, and
 * call the matching clsTontinewebWSBLL method. A finally block ends the transaction with a flag
 * derived from whether any returned entry carries SL_RESULTAT "FALSE".
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Configuration;
using TontineMobile.WSBLL;
using TontineMobile.BOJ;

namespace TontineMobile.WCF
{
    public partial class TontinewebClasse : ITontinewebClasse
    {
        #region pvgTransfertportefeuilleclientTontine
        /// <summary>
        /// Moves one or more clients, listed in EJ_IDEPARGNANTJOURNALIER, from
        /// CM_IDCOMMERCIALINITIAL to CM_IDCOMMERCIALFINAL, and always returns exactly one result
        /// object: either the first failed check or the first entry of the list produced by the
        /// last business call. OP_CODEOPERATEUR and TYPEOPERATION are passed through unchecked.
        /// </summary>
        public clsMiccomptewebResultat pvgTransfertPortefeuilleClientTontine(string LG_CODELANGUE, string AG_CODEAGENCE, string CM_IDCOMMERCIALINITIAL, string CM_IDCOMMERCIALFINAL, string[] EJ_IDEPARGNANTJOURNALIER, string OP_CODEOPERATEUR, string DATEJOURNEE, string SL_LOGIN, string SL_MOTPASSE, string OS_MACADRESSE, string TYPEOPERATION)
        {
            // Only its OR_BOOLEEN is read in this method, negated and passed to
            // pvgTerminerTransaction, after SetValue(false) has run if any result entry failed.
            clsObjetRetour clsObjetRetour = new clsObjetRetour();
            List<clsMiccomptewebResultat> clsMiccomptewebResultats = new List<clsMiccomptewebResultat>();
            bool GE_Transaction = false;
            clsObjetEnvoi clsObjetEnvoi = new clsObjetEnvoi();
            // The two settings are copied onto the shared clsDonnee before any lookup, so every
            // later pvgMobileSystemeException and business call sees the same key and user values.
            clsObjetEnvoi.OE_D = ConfigurationManager.AppSettings["OE_D"];
            clsObjetEnvoi.OE_X = ConfigurationManager.AppSettings["OE_X"];
            clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
            clsDonnee.vogUtilisateur = clsObjetEnvoi.OE_X;
            // Every exit path returns SL_Result[0], so whatever path is taken must leave at least
            // one entry in this list.
            List<clsMiccomptewebResultat> SL_Result = new List<clsMiccomptewebResultat>();
            // A null array and an empty array get the same reply: code and status from lookup
            // MSB0014, with the message replaced by a fixed French text.
            if (EJ_IDEPARGNANTJOURNALIER == null)
            {
                clsMiccomptewebResultat Result = new clsMiccomptewebResultat();
                clsTontinewebWSBLL TontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                // Only SL_CODEMESSAGE and SL_RESULTAT are taken from the looked-up entry, and the
                // message is overwritten on the next lines. If the lookup returned an empty list,
                // the [0] index would throw outside any try block and reach the caller.
                clsMiccomptewebResultats = TontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0014", "01");
                Result.SL_CODEMESSAGE = clsMiccomptewebResultats[0].SL_CODEMESSAGE;
                Result.SL_RESULTAT = clsMiccomptewebResultats[0].SL_RESULTAT;
                Result.SL_MESSAGE ="Le client est obligatoire !!!";
                SL_Result.Add(Result);
                return SL_Result[0];
            }
            else if (EJ_IDEPARGNANTJOURNALIER.Length==0)
            {
                clsMiccomptewebResultat Result = new clsMiccomptewebResultat();
                clsTontinewebWSBLL TontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsMiccomptewebResultats = TontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0014", "01");
                Result.SL_CODEMESSAGE = clsMiccomptewebResultats[0].SL_CODEMESSAGE;
                Result.SL_RESULTAT = clsMiccomptewebResultats[0].SL_RESULTAT;
                Result.SL_MESSAGE ="Le client est obligatoire !!!";
                SL_Result.Add(Result);
                return SL_Result[0];
            }
            else if (string.IsNullOrEmpty(AG_CODEAGENCE))
            {
                clsMiccomptewebResultat Result = new clsMiccomptewebResultat();
                clsTontinewebWSBLL TontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsMiccomptewebResultats = TontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0014", "01");
                Result.SL_CODEMESSAGE = clsMiccomptewebResultats[0].SL_CODEMESSAGE;
                Result.SL_RESULTAT = clsMiccomptewebResultats[0].SL_RESULTAT;
                Result.SL_MESSAGE ="L'agence est obligatoire !!!";
                SL_Result.Add(Result);
                return SL_Result[0];
            }
            else if (string.IsNullOrEmpty(CM_IDCOMMERCIALINITIAL))
            {
                clsMiccomptewebResultat Result = new clsMiccomptewebResultat();
                clsTontinewebWSBLL TontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsMiccomptewebResultats = TontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0014", "01");
                Result.SL_CODEMESSAGE = clsMiccomptewebResultats[0].SL_CODEMESSAGE;
                Result.SL_RESULTAT = clsMiccomptewebResultats[0].SL_RESULTAT;
                Result.SL_MESSAGE ="Le commercial initial est obligatoire !!!";
                SL_Result.Add(Result);
                return SL_Result[0];
            }
            else if (string.IsNullOrEmpty(CM_IDCOMMERCIALFINAL))
            {
                clsMiccomptewebResultat Result = new clsMiccomptewebResultat();
                clsTontinewebWSBLL TontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsMiccomptewebResultats = TontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0014", "01");
                Result.SL_CODEMESSAGE = clsMiccomptewebResultats[0].SL_CODEMESSAGE;
                Result.SL_RESULTAT = clsMiccomptewebResultats[0].SL_RESULTAT;
                Result.SL_MESSAGE ="Le commercial final est obligatoire !!!";
                SL_Result.Add(Result);
                return SL_Result[0];
            }
            else if (string.IsNullOrEmpty(DATEJOURNEE))
            {
                clsMiccomptewebResultat Result = new clsMiccomptewebResultat();
                clsTontinewebWSBLL TontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsMiccomptewebResultats = TontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0014", "01");
                Result.SL_CODEMESSAGE = clsMiccomptewebResultats[0].SL_CODEMESSAGE;
                Result.SL_RESULTAT = clsMiccomptewebResultats[0].SL_RESULTAT;
                Result.SL_MESSAGE = clsMiccomptewebResultats[0].SL_MESSAGE;
                SL_Result.Add(Result);
                return SL_Result[0];
            }
            else if (!WEB.WSTOOLS.clsDate.ClasseDate.pvgTestSiDate1(DATEJOURNEE))
            {
                clsMiccomptewebResultat Result = new clsMiccomptewebResultat();
                clsTontinewebWSBLL TontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsMiccomptewebResultats = TontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0015", "01");
                Result.SL_CODEMESSAGE = clsMiccomptewebResultats[0].SL_CODEMESSAGE;
                Result.SL_RESULTAT = clsMiccomptewebResultats[0].SL_RESULTAT;
                Result.SL_MESSAGE = clsMiccomptewebResultats[0].SL_MESSAGE;
                SL_Result.Add(Result);
                return SL_Result[0];
            }
            else
            {
                // At this point all field checks that do not need the database have passed; the
                // working-day lookup below is the first database query.
                clsJourneetravailWSBLL JourneetravailWSBLL = new clsJourneetravailWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsObjetEnvoi.OE_A = AG_CODEAGENCE;
                // DateTime.Parse runs outside the try block, so any exception it throws reaches
                // the caller instead of becoming a FALSE result.
                clsObjetEnvoi.OE_J = DateTime.Parse(DATEJOURNEE);
                // The count comes back as a string and is compared exactly with "0"; any other
                // text, for example "1", lets the request continue. A zero count for this agency
                // and date produces lookup GNE0076.
                if (JourneetravailWSBLL.pvgValeurScalaireRequeteCount2(clsDonnee, clsObjetEnvoi) == "0")
                {
                    clsMiccomptewebResultat Result = new clsMiccomptewebResultat();
                    clsTontinewebWSBLL TontinewebWSBLL = new clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    clsMiccomptewebResultats = TontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "GNE0076", "01");
                    Result.SL_CODEMESSAGE = clsMiccomptewebResultats[0].SL_CODEMESSAGE;
                    Result.SL_RESULTAT = clsMiccomptewebResultats[0].SL_RESULTAT;
                    Result.SL_MESSAGE = clsMiccomptewebResultats[0].SL_MESSAGE;
                    SL_Result.Add(Result);
                    return SL_Result[0];
                }
                else if (string.IsNullOrEmpty(LG_CODELANGUE))
                {
                    clsMiccomptewebResultat Result = new clsMiccomptewebResultat();
                    clsTontinewebWSBLL TontinewebWSBLL = new clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    clsMiccomptewebResultats = TontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0255", "01");
                    Result.SL_CODEMESSAGE = clsMiccomptewebResultats[0].SL_CODEMESSAGE;
                    Result.SL_RESULTAT = clsMiccomptewebResultats[0].SL_RESULTAT;
                    Result.SL_MESSAGE = clsMiccomptewebResultats[0].SL_MESSAGE;
                    SL_Result.Add(Result);
                    return SL_Result[0];
                }
                else if (string.IsNullOrEmpty(OS_MACADRESSE))
                {
                    clsMiccomptewebResultat Result = new clsMiccomptewebResultat();
                    clsTontinewebWSBLL TontinewebWSBLL = new clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    clsMiccomptewebResultats = TontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0241", "01");
                    Result.SL_CODEMESSAGE = clsMiccomptewebResultats[0].SL_CODEMESSAGE;
                    Result.SL_RESULTAT = clsMiccomptewebResultats[0].SL_RESULTAT;
                    Result.SL_MESSAGE = clsMiccomptewebResultats[0].SL_MESSAGE;
                    SL_Result.Add(Result);
                    return SL_Result[0];
                }
                else if (string.IsNullOrEmpty(SL_LOGIN))
                {
                    clsMiccomptewebResultat Result = new clsMiccomptewebResultat();
                    clsTontinewebWSBLL TontinewebWSBLL = new clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    clsMiccomptewebResultats = TontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0003", "01");
                    Result.SL_CODEMESSAGE = clsMiccomptewebResultats[0].SL_CODEMESSAGE;
                    Result.SL_RESULTAT = clsMiccomptewebResultats[0].SL_RESULTAT;
                    Result.SL_MESSAGE = clsMiccomptewebResultats[0].SL_MESSAGE;
                    SL_Result.Add(Result);
                    return SL_Result[0];
                }
                else if (string.IsNullOrEmpty(SL_MOTPASSE))
                {
                    clsMiccomptewebResultat Result = new clsMiccomptewebResultat();
                    clsTontinewebWSBLL TontinewebWSBLL = new clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    clsMiccomptewebResultats = TontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0004", "01");
                    Result.SL_CODEMESSAGE = clsMiccomptewebResultats[0].SL_CODEMESSAGE;
                    Result.SL_RESULTAT = clsMiccomptewebResultats[0].SL_RESULTAT;
                    Result.SL_MESSAGE = clsMiccomptewebResultats[0].SL_MESSAGE;
                    SL_Result.Add(Result);
                    return SL_Result[0];
                }
                else
                {
                    try
                    {
                        // The transaction starts before login validation, so even a rejected login
                        // passes through the finally block that ends it.
                        clsDonnee.pvgDemarrerTransaction();
                        clsMiccomptewebResultats = clsTontinewebWSBLL.pvgValidationduLogin(clsDonnee, LG_CODELANGUE, SL_LOGIN, SL_MOTPASSE);
                        // Returning from inside the try still runs finally. The FALSE entry added
                        // here makes Exists succeed, so SetValue(false) runs before
                        // pvgTerminerTransaction is called.
                        if (clsMiccomptewebResultats[0].SL_RESULTAT == "FALSE")
                        {
                            clsMiccomptewebResultat Result = new clsMiccomptewebResultat();
                            Result.SL_CODEMESSAGE = clsMiccomptewebResultats[0].SL_CODEMESSAGE;
                            Result.SL_RESULTAT = clsMiccomptewebResultats[0].SL_RESULTAT;
                            Result.SL_MESSAGE = clsMiccomptewebResultats[0].SL_MESSAGE;
                            SL_Result.Add(Result);
                            return SL_Result[0];
                        }
                        // Clients are processed one at a time in the same transaction, and
                        // SL_Result is replaced on each pass rather than appended to. For example,
                        // with ids ["A","B","C"] where B fails, the loop stops at B, C is never
                        // sent, the returned entry is B's, and A's work is ended with the same
                        // failure flag.
                        foreach (var i in EJ_IDEPARGNANTJOURNALIER)
                        {
                            SL_Result = clsTontinewebWSBLL.pvgTransfertPortefeuilleClientTontine(clsDonnee, LG_CODELANGUE, AG_CODEAGENCE, CM_IDCOMMERCIALINITIAL, CM_IDCOMMERCIALFINAL, i, OP_CODEOPERATEUR, DATEJOURNEE, TYPEOPERATION);
                            // Only the first entry of each call's list is inspected; a FALSE
                            // anywhere else in the list does not stop the loop, but the finally
                            // scan still sees it.
                            if (SL_Result[0].SL_RESULTAT == "FALSE") break;
                        }
                    }
                    catch (System.Data.SqlClient.SqlException ex)
                    {
                        // The exception entry is inserted at index 0, so it becomes the value
                        // returned, and any entries from the last business call stay behind it for
                        // the Exists scan.
                        clsMiccomptewebResultat SL_TEMPO = new clsMiccomptewebResultat();
                        SL_TEMPO.SL_RESULTAT = "FALSE";
                        SL_TEMPO.SL_MESSAGE = ex.Message;
                        SL_Result.Insert(0, SL_TEMPO);
                        GE_Transaction = true;
                    }
                    catch (Exception ex)
                    {
                        // Non-SQL exceptions, including an index error from an empty result list,
                        // are turned into the same single FALSE entry that carries the exception
                        // message.
                        clsMiccomptewebResultat SL_TEMPO = new clsMiccomptewebResultat();
                        SL_TEMPO.SL_RESULTAT = "FALSE";
                        SL_TEMPO.SL_MESSAGE = ex.Message;
                        SL_Result.Insert(0, SL_TEMPO);
                        GE_Transaction = true;
                    }
                    finally
                    {
                        // Exists scans every entry, not just the first, so a FALSE anywhere in the
                        // final list, including an inserted exception entry, changes the flag.
                        if (SL_Result.Exists(r => r.SL_RESULTAT == "FALSE")) clsObjetRetour.SetValue(false);
                        // The flag is computed here instead of at each exit, so the login-failure
                        // return, normal completion and both catch paths all end the transaction
                        // the same way.
                        clsDonnee.pvgTerminerTransaction(!clsObjetRetour.OR_BOOLEEN);
                    }
                    // On success this is the first entry from the last client's call, not a
                    // summary of all clients.
                    return SL_Result[0];

                }
            }


        }
        #endregion

        #region pvgActivationDesactivationClientTontine
        /// <summary>
        /// Activates or deactivates one client, identified by the single string
        /// EJ_IDEPARGNANTJOURNALIER, and follows the same check and transaction sequence as the
        /// transfer operation. Here OP_CODEOPERATEUR is required, and no commercial ids are
        /// involved.
        /// </summary>
        public clsMiccomptewebResultat pvgActivationDesactivationClientTontine(string LG_CODELANGUE, string AG_CODEAGENCE, string EJ_IDEPARGNANTJOURNALIER, string OP_CODEOPERATEUR, string DATEJOURNEE, string SL_LOGIN, string SL_MOTPASSE, string OS_MACADRESSE, string TYPEOPERATION)
        {
            clsObjetRetour clsObjetRetour = new clsObjetRetour();
            List<clsMiccomptewebResultat> clsMiccomptewebResultats = new List<clsMiccomptewebResultat>();
            bool GE_Transaction = false;
            clsObjetEnvoi clsObjetEnvoi = new clsObjetEnvoi();
            clsObjetEnvoi.OE_D = ConfigurationManager.AppSettings["OE_D"];
            clsObjetEnvoi.OE_X = ConfigurationManager.AppSettings["OE_X"];
            clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
            clsDonnee.vogUtilisateur = clsObjetEnvoi.OE_X;
            // As in the transfer operation, each exit returns element 0 of this list, which starts
            // empty.
            List<clsMiccomptewebResultat> SL_Result = new List<clsMiccomptewebResultat>();
            // The agency is checked first here, while the transfer operation checks the client
            // list first; both use lookup MSB0014 with a fixed French message.
            if (string.IsNullOrEmpty(AG_CODEAGENCE))
            {
                clsMiccomptewebResultat Result = new clsMiccomptewebResultat();
                clsTontinewebWSBLL TontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsMiccomptewebResultats = TontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0014", "01");
                Result.SL_CODEMESSAGE = clsMiccomptewebResultats[0].SL_CODEMESSAGE;
                Result.SL_RESULTAT = clsMiccomptewebResultats[0].SL_RESULTAT;
                Result.SL_MESSAGE = "L'agence est obligatoire !!!";
                SL_Result.Add(Result);
                return SL_Result[0];
            }
            else if (string.IsNullOrEmpty(EJ_IDEPARGNANTJOURNALIER))
            {
                clsMiccomptewebResultat Result = new clsMiccomptewebResultat();
                clsTontinewebWSBLL TontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsMiccomptewebResultats = TontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0014", "01");
                Result.SL_CODEMESSAGE = clsMiccomptewebResultats[0].SL_CODEMESSAGE;
                Result.SL_RESULTAT = clsMiccomptewebResultats[0].SL_RESULTAT;
                Result.SL_MESSAGE = "Le client est obligatoire !!!";
                SL_Result.Add(Result);
                return SL_Result[0];
            }
            else if (string.IsNullOrEmpty(OP_CODEOPERATEUR))
            {
                clsMiccomptewebResultat Result = new clsMiccomptewebResultat();
                clsTontinewebWSBLL TontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsMiccomptewebResultats = TontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0014", "01");
                Result.SL_CODEMESSAGE = clsMiccomptewebResultats[0].SL_CODEMESSAGE;
                Result.SL_RESULTAT = clsMiccomptewebResultats[0].SL_RESULTAT;
                Result.SL_MESSAGE = "L'opérateur est obligatoire !!!";
                SL_Result.Add(Result);
                return SL_Result[0];
            }
            else if (string.IsNullOrEmpty(DATEJOURNEE))
            {
                clsMiccomptewebResultat Result = new clsMiccomptewebResultat();
                clsTontinewebWSBLL TontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsMiccomptewebResultats = TontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0014", "01");
                Result.SL_CODEMESSAGE = clsMiccomptewebResultats[0].SL_CODEMESSAGE;
                Result.SL_RESULTAT = clsMiccomptewebResultats[0].SL_RESULTAT;
                Result.SL_MESSAGE = clsMiccomptewebResultats[0].SL_MESSAGE;
                SL_Result.Add(Result);
                return SL_Result[0];
            }
            else if (!WEB.WSTOOLS.clsDate.ClasseDate.pvgTestSiDate1(DATEJOURNEE))
            {
                clsMiccomptewebResultat Result = new clsMiccomptewebResultat();
                clsTontinewebWSBLL TontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsMiccomptewebResultats = TontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0015", "01");
                Result.SL_CODEMESSAGE = clsMiccomptewebResultats[0].SL_CODEMESSAGE;
                Result.SL_RESULTAT = clsMiccomptewebResultats[0].SL_RESULTAT;
                Result.SL_MESSAGE = clsMiccomptewebResultats[0].SL_MESSAGE;
                SL_Result.Add(Result);
                return SL_Result[0];
            }
            else
            {
                clsJourneetravailWSBLL JourneetravailWSBLL = new clsJourneetravailWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsObjetEnvoi.OE_A = AG_CODEAGENCE;
                // This parse happens outside the try block, so a failure here is not converted
                // into a FALSE result.
                clsObjetEnvoi.OE_J = DateTime.Parse(DATEJOURNEE);
                // A count of exactly "0" for the agency and date stops the request with GNE0076
                // before any credential check.
                if (JourneetravailWSBLL.pvgValeurScalaireRequeteCount2(clsDonnee, clsObjetEnvoi) == "0")
                {
                    clsMiccomptewebResultat Result = new clsMiccomptewebResultat();
                    clsTontinewebWSBLL TontinewebWSBLL = new clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    clsMiccomptewebResultats = TontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "GNE0076", "01");
                    Result.SL_CODEMESSAGE = clsMiccomptewebResultats[0].SL_CODEMESSAGE;
                    Result.SL_RESULTAT = clsMiccomptewebResultats[0].SL_RESULTAT;
                    Result.SL_MESSAGE = clsMiccomptewebResultats[0].SL_MESSAGE;
                    SL_Result.Add(Result);
                    return SL_Result[0];
                }
                else if (string.IsNullOrEmpty(LG_CODELANGUE))
                {
                    clsMiccomptewebResultat Result = new clsMiccomptewebResultat();
                    clsTontinewebWSBLL TontinewebWSBLL = new clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    clsMiccomptewebResultats = TontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0255", "01");
                    Result.SL_CODEMESSAGE = clsMiccomptewebResultats[0].SL_CODEMESSAGE;
                    Result.SL_RESULTAT = clsMiccomptewebResultats[0].SL_RESULTAT;
                    Result.SL_MESSAGE = clsMiccomptewebResultats[0].SL_MESSAGE;
                    SL_Result.Add(Result);
                    return SL_Result[0];
                }
                else if (string.IsNullOrEmpty(OS_MACADRESSE))
                {
                    clsMiccomptewebResultat Result = new clsMiccomptewebResultat();
                    clsTontinewebWSBLL TontinewebWSBLL = new clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    clsMiccomptewebResultats = TontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0241", "01");
                    Result.SL_CODEMESSAGE = clsMiccomptewebResultats[0].SL_CODEMESSAGE;
                    Result.SL_RESULTAT = clsMiccomptewebResultats[0].SL_RESULTAT;
                    Result.SL_MESSAGE = clsMiccomptewebResultats[0].SL_MESSAGE;
                    SL_Result.Add(Result);
                    return SL_Result[0];
                }
                else if (string.IsNullOrEmpty(SL_LOGIN))
                {
                    clsMiccomptewebResultat Result = new clsMiccomptewebResultat();
                    clsTontinewebWSBLL TontinewebWSBLL = new clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    clsMiccomptewebResultats = TontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0003", "01");
                    Result.SL_CODEMESSAGE = clsMiccomptewebResultats[0].SL_CODEMESSAGE;
                    Result.SL_RESULTAT = clsMiccomptewebResultats[0].SL_RESULTAT;
                    Result.SL_MESSAGE = clsMiccomptewebResultats[0].SL_MESSAGE;
                    SL_Result.Add(Result);
                    return SL_Result[0];
                }
                else if (string.IsNullOrEmpty(SL_MOTPASSE))
                {
                    clsMiccomptewebResultat Result = new clsMiccomptewebResultat();
                    clsTontinewebWSBLL TontinewebWSBLL = new clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    clsMiccomptewebResultats = TontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0004", "01");
                    Result.SL_CODEMESSAGE = clsMiccomptewebResultats[0].SL_CODEMESSAGE;
                    Result.SL_RESULTAT = clsMiccomptewebResultats[0].SL_RESULTAT;
                    Result.SL_MESSAGE = clsMiccomptewebResultats[0].SL_MESSAGE;
                    SL_Result.Add(Result);
                    return SL_Result[0];
                }
                else
                {
                    try
                    {
                        // Opened before login validation so that the finally block ends it on
                        // every path that follows.
                        clsDonnee.pvgDemarrerTransaction();
                        clsMiccomptewebResultats = clsTontinewebWSBLL.pvgValidationduLogin(clsDonnee, LG_CODELANGUE, SL_LOGIN, SL_MOTPASSE);
                        // A rejected login returns from inside the try; finally still runs and,
                        // seeing this FALSE entry, ends the transaction with the failure flag.
                        if (clsMiccomptewebResultats[0].SL_RESULTAT == "FALSE")
                        {
                            clsMiccomptewebResultat Result = new clsMiccomptewebResultat();
                            Result.SL_CODEMESSAGE = clsMiccomptewebResultats[0].SL_CODEMESSAGE;
                            Result.SL_RESULTAT = clsMiccomptewebResultats[0].SL_RESULTAT;
                            Result.SL_MESSAGE = clsMiccomptewebResultats[0].SL_MESSAGE;
                            SL_Result.Add(Result);
                            return SL_Result[0];
                        }
                        // A single business call; its whole list becomes SL_Result, so the
                        // returned entry and the finally scan both come from it.
                        SL_Result = clsTontinewebWSBLL.pvgActivationDesactivationClientTontine(clsDonnee, LG_CODELANGUE, AG_CODEAGENCE, EJ_IDEPARGNANTJOURNALIER, OP_CODEOPERATEUR, DATEJOURNEE, TYPEOPERATION);
                    }
                    catch (System.Data.SqlClient.SqlException ex)
                    {
                        // Inserting at index 0 makes the exception message the returned result
                        // even if the business call had already filled the list.
                        clsMiccomptewebResultat SL_TEMPO = new clsMiccomptewebResultat();
                        SL_TEMPO.SL_RESULTAT = "FALSE";
                        SL_TEMPO.SL_MESSAGE = ex.Message;
                        SL_Result.Insert(0, SL_TEMPO);
                        GE_Transaction = true;
                    }
                    catch (Exception ex)
                    {
                        clsMiccomptewebResultat SL_TEMPO = new clsMiccomptewebResultat();
                        SL_TEMPO.SL_RESULTAT = "FALSE";
                        SL_TEMPO.SL_MESSAGE = ex.Message;
                        SL_Result.Insert(0, SL_TEMPO);
                        GE_Transaction = true;
                    }
                    finally
                    {
                        // Any FALSE entry in the list, not only the first, switches the flag
                        // before the transaction is ended.
                        if (SL_Result.Exists(r => r.SL_RESULTAT == "FALSE")) clsObjetRetour.SetValue(false);
                        clsDonnee.pvgTerminerTransaction(!clsObjetRetour.OR_BOOLEEN);
                    }

                    // With no exception this is the first entry from
                    // pvgActivationDesactivationClientTontine; an empty list from that call would
                    // throw here, outside the try block.
                    return SL_Result[0];

                }
            }


        }
        #endregion

    }
}
