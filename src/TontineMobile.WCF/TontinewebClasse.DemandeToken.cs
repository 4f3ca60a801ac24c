/*
 * Handles a mobile request for a token. It first copies two settings into the shared clsDonnee. It
 * then checks the request fields one at a time in a fixed order, and on the first empty one it
 * returns a clsHttoken filled from a message that pvgMobileSystemeException looks up. When every
 * field is present, it opens a transaction on clsDonnee and validates the session key, then the
 * licence for the device address, and only then asks clsTontinewebWSBLL.pvgDemandeToken for the
 * token. A failed step or an exception leaves SL_RESULTAT as "FALSE", and the finally block uses
 * that result to choose the argument that ends the transaction.
 */
using System;
using System.Collections.Generic;
using TontineMobile.BOJ;
using TontineMobile.WSTOOLS;
using TontineMobile.WSBLL;
using System.Data.SqlClient;

namespace TontineMobile.WCF
{
    public partial class TontinewebClasse : ITontinewebClasse
    {
        /// <summary>
        /// Every parameter except TK_TOKEN must be non-null and non-empty before any database work
        /// starts. The checks follow the order of the else-if chain, so only the first missing
        /// field is reported. For example, a request with an empty language and an empty login gets
        /// the language message, because LG_CODELANGUE is tested before SL_LOGIN.
        /// </summary>
        public clsHttoken pvgDemandeToken(string LG_CODELANGUE,
                                           string AG_CODEAGENCE,
                                           string TK_TOKEN,
                                           string TK_CODETYPEOPERATION,
                                           string EJ_IDEPARGNANTJOURNALIER,
                                           string TYPEOPERATION,
                                           string SL_LOGIN,
                                           string SL_MOTDEPASSE,
                                           string SL_CLESESSION,
                                           string SL_VERSIONAPK,
                                           string OS_MACADRESSE)
        {
            // Its OR_BOOLEEN is changed only in the finally block below, and the inverse of that
            // value is what pvgTerminerTransaction receives.
            clsObjetRetour clsObjetRetour = new clsObjetRetour();

            clsObjetEnvoi clsObjetEnvoi = new clsObjetEnvoi();
            // The OE_D and OE_X settings are stored on clsDonnee before any branch runs, so the
            // message lookups and the transactional calls both see them.
            clsObjetEnvoi.OE_D = System.Configuration.ConfigurationManager.AppSettings["OE_D"];
            clsObjetEnvoi.OE_X = System.Configuration.ConfigurationManager.AppSettings["OE_X"];
            clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
            clsDonnee.vogUtilisateur = clsObjetEnvoi.OE_X;

            clsHttoken clsHttoken = new clsHttoken();
            List<clsMiccomptewebResultat> lstclsMiccomptewebResultat = new List<clsMiccomptewebResultat>();




            // The validation branches run outside the try block and without a transaction. Each
            // one reads only element 0 of the returned list, so an empty list would throw an
            // exception out of the method instead of producing a clsHttoken.
            if (string.IsNullOrEmpty(SL_VERSIONAPK))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                lstclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0001", "01");
                clsHttoken.SL_CODEMESSAGE = lstclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                clsHttoken.SL_RESULTAT = lstclsMiccomptewebResultat[0].SL_RESULTAT;
                clsHttoken.SL_MESSAGE = lstclsMiccomptewebResultat[0].SL_MESSAGE;
            }
            else if (string.IsNullOrEmpty(LG_CODELANGUE))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                lstclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0255", "01");
                clsHttoken.SL_CODEMESSAGE = lstclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                clsHttoken.SL_RESULTAT = lstclsMiccomptewebResultat[0].SL_RESULTAT;
                clsHttoken.SL_MESSAGE = lstclsMiccomptewebResultat[0].SL_MESSAGE;
            }
            else if (string.IsNullOrEmpty(OS_MACADRESSE))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                lstclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0241", "01");
                clsHttoken.SL_CODEMESSAGE = lstclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                clsHttoken.SL_RESULTAT = lstclsMiccomptewebResultat[0].SL_RESULTAT;
                clsHttoken.SL_MESSAGE = lstclsMiccomptewebResultat[0].SL_MESSAGE;
            }
            else if (string.IsNullOrEmpty(AG_CODEAGENCE))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                lstclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0074", "01");
                clsHttoken.SL_CODEMESSAGE = lstclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                clsHttoken.SL_RESULTAT = lstclsMiccomptewebResultat[0].SL_RESULTAT;
                clsHttoken.SL_MESSAGE = lstclsMiccomptewebResultat[0].SL_MESSAGE;
            }
            else if (string.IsNullOrEmpty(TK_CODETYPEOPERATION))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                // This uses the same message code as the agency check, but the looked-up text is
                // replaced by a fixed French message about the operation type. Only SL_MESSAGE
                // tells the two cases apart.
                lstclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0074", "01");
                clsHttoken.SL_CODEMESSAGE = lstclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                clsHttoken.SL_RESULTAT = lstclsMiccomptewebResultat[0].SL_RESULTAT;
                clsHttoken.SL_MESSAGE = "Le type opération n'est pas correct !!!";
            }
            else if (string.IsNullOrEmpty(EJ_IDEPARGNANTJOURNALIER))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                // The code is again the agency one. The fixed French message names the missing
                // client instead of the agency.
                lstclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0074", "01");
                clsHttoken.SL_CODEMESSAGE = lstclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                clsHttoken.SL_RESULTAT = lstclsMiccomptewebResultat[0].SL_RESULTAT;
                clsHttoken.SL_MESSAGE = "Le client est obligatoire !!!";
            }
            else if (string.IsNullOrEmpty(TYPEOPERATION))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                lstclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0006", "01");
                clsHttoken.SL_CODEMESSAGE = lstclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                clsHttoken.SL_RESULTAT = lstclsMiccomptewebResultat[0].SL_RESULTAT;
                clsHttoken.SL_MESSAGE = lstclsMiccomptewebResultat[0].SL_MESSAGE;
            }
            else if (string.IsNullOrEmpty(SL_LOGIN))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                lstclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0003", "01");
                clsHttoken.SL_CODEMESSAGE = lstclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                clsHttoken.SL_RESULTAT = lstclsMiccomptewebResultat[0].SL_RESULTAT;
                clsHttoken.SL_MESSAGE = lstclsMiccomptewebResultat[0].SL_MESSAGE;
            }
            else if (string.IsNullOrEmpty(SL_MOTDEPASSE))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                lstclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0004", "01");
                clsHttoken.SL_CODEMESSAGE = lstclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                clsHttoken.SL_RESULTAT = lstclsMiccomptewebResultat[0].SL_RESULTAT;
                clsHttoken.SL_MESSAGE = lstclsMiccomptewebResultat[0].SL_MESSAGE;
            }
            else if (string.IsNullOrEmpty(SL_CLESESSION))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                lstclsMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0005", "01");
                clsHttoken.SL_CODEMESSAGE = lstclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                clsHttoken.SL_RESULTAT = lstclsMiccomptewebResultat[0].SL_RESULTAT;
                clsHttoken.SL_MESSAGE = lstclsMiccomptewebResultat[0].SL_MESSAGE;
            }
            else
            {
                try
                {
                    // The transaction opens before the first call. The finally block ends it on
                    // every path through the try, including the two early returns.
                    clsDonnee.pvgDemarrerTransaction();
                    clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                    lstclsMiccomptewebResultat = clsTontinewebWSBLL.pvgValidationdelaCledeSession(clsDonnee, LG_CODELANGUE, SL_LOGIN, SL_MOTDEPASSE, SL_CLESESSION, SL_VERSIONAPK, "01");
                    // A rejected session key returns at once, but the finally block still runs
                    // first. It sees SL_RESULTAT "FALSE", calls SetValue(false), and then ends the
                    // transaction. The comparison is case-sensitive, so only the exact string
                    // "FALSE" stops the flow here.
                    if (lstclsMiccomptewebResultat[0].SL_RESULTAT == "FALSE")
                    {
                        clsHttoken.SL_CODEMESSAGE = lstclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                        clsHttoken.SL_RESULTAT = lstclsMiccomptewebResultat[0].SL_RESULTAT;
                        clsHttoken.SL_MESSAGE = lstclsMiccomptewebResultat[0].SL_MESSAGE;
                        return clsHttoken;
                    }

                    // The licence is checked against OS_MACADRESSE only after the session key has
                    // been accepted, so a bad key never reaches this call.
                    lstclsMiccomptewebResultat = clsTontinewebWSBLL.pvgValidationdelaLicence(clsDonnee, LG_CODELANGUE, OS_MACADRESSE, "01");
                    
                    if (lstclsMiccomptewebResultat[0].SL_RESULTAT == "FALSE")
                    {
                        clsHttoken.SL_CODEMESSAGE = lstclsMiccomptewebResultat[0].SL_CODEMESSAGE;
                        clsHttoken.SL_RESULTAT = lstclsMiccomptewebResultat[0].SL_RESULTAT;
                        clsHttoken.SL_MESSAGE = lstclsMiccomptewebResultat[0].SL_MESSAGE;
                        return clsHttoken;
                    }

                    // Login, password and session key are not passed on. The returned object
                    // replaces clsHttoken entirely, so its SL_RESULTAT alone decides how the
                    // finally block ends the transaction.
                    clsHttoken = clsTontinewebWSBLL.pvgDemandeToken(clsDonnee, 
                                                                              AG_CODEAGENCE,
                                                                              TK_TOKEN,
                                                                              TK_CODETYPEOPERATION,
                                                                              EJ_IDEPARGNANTJOURNALIER,
                                                                              TYPEOPERATION);
                }
                catch (SqlException Exce)
                {
                    // Database errors and all other exceptions are handled alike. The exception
                    // message goes back to the client in SL_MESSAGE, and SL_RESULTAT is set to
                    // "FALSE" so that the finally block treats the call as failed.
                    clsHttoken.SL_RESULTAT = "FALSE";
                    clsHttoken.SL_MESSAGE = Exce.Message;
                }
                catch (Exception e)
                {
                    clsHttoken.SL_RESULTAT = "FALSE";
                    clsHttoken.SL_MESSAGE = e.Message;
                }
                finally
                {
                    // Worked case: if the licence check returns "FALSE", SetValue(false) runs, and
                    // pvgTerminerTransaction then receives the inverse of OR_BOOLEEN. If
                    // SL_RESULTAT holds any other value, OR_BOOLEEN keeps whatever value the new
                    // clsObjetRetour started with.
                    if (clsHttoken.SL_RESULTAT == "FALSE")
                    {
                        clsObjetRetour.SetValue(false);
                    }
                    clsDonnee.pvgTerminerTransaction((clsObjetRetour.OR_BOOLEEN ? false : true));
                }
            }
            // Every validation branch reaches this return, as does the transactional path when
            // neither early return was taken.
            return clsHttoken;
        }
    }
}
