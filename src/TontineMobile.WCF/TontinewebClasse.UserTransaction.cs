/*
 * Serves a mobile request for a client's transactions between two dates. It validates the
 * parameters in a fixed order, finds the client's account, checks the session key and the device
 * licence, then hands the listing to the business layer. Each rejection returns a one-element list
 * whose SL_CODEMESSAGE, SL_RESULTAT and SL_MESSAGE come from a message code that
 * pvgMobileSystemeException resolves in the caller's language. Every business call receives the
 * class-level clsDonnee object, whose encryption key (and, on the main path, user) is set just
 * before. The session check, licence check and listing run inside a transaction opened by
 * pvgDemarrerTransaction, and the finally block ends it with a flag derived from the first result
 * entry.
 */
using System;
using System.Collections.Generic;

namespace TontineMobile.WCF
{
    public partial class TontinewebClasse : ITontinewebClasse
    {
        /// <summary>
        /// The return value is a list on every path: a single status entry for a rejection or
        /// caught exception, or the business layer's own list when the listing runs.
        /// </summary>
        public List<TontineMobile.BOJ.clsTontinewebUserTransaction> pvgUserTransaction(
            string DATEJOURNEE, string AG_CODEAGENCE,
            string CL_CODECLIENT, string OP_CODEOPERATEUR,
            string CL_IDCLIENT, string MB_IDTIERS,
            string MC_DATEPIECE1, string MC_DATEPIECE2, string MC_NBRELIGNE,
            string CT_IDCARTE, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK,
            string LG_CODELANGUE, string OS_MACADRESSE
            )
        {
            // clsObjetRetour is read only in the finally block, where its OR_BOOLEEN decides the
            // flag passed to pvgTerminerTransaction.
            TontineMobile.BOJ.clsObjetRetour clsObjetRetour = new TontineMobile.BOJ.clsObjetRetour();
            TontineMobile.BOJ.clsObjetEnvoi clsObjetEnvoi = new TontineMobile.BOJ.clsObjetEnvoi();
            List<TontineMobile.BOJ.clsTontinewebUserTransaction> lst_clsTontinewebUserTransaction = new List<TontineMobile.BOJ.clsTontinewebUserTransaction>();
            // One result object is shared by every rejection path and both catch blocks; on
            // success the list is replaced by the business layer's list and this object is not
            // added.
            TontineMobile.BOJ.clsTontinewebUserTransaction clsTontinewebUserTransaction = new TontineMobile.BOJ.clsTontinewebUserTransaction();
            List<TontineMobile.BOJ.clsMiccomptewebResultat> lstMiccomptewebResultat = new List<TontineMobile.BOJ.clsMiccomptewebResultat>();
            // The first failing check decides the reply, so a request missing both language and
            // agency gets only MSB0255. Language is tested first because every later message
            // lookup is made in that language; on this branch the lookup receives the empty
            // language value itself.
            if (string.IsNullOrEmpty(LG_CODELANGUE))
            {
                TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
                // Each branch puts the encryption key on clsDonnee before calling the business
                // layer, which takes clsDonnee as its first argument.
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                lstMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0255", "01");
                // Only the first entry of the lookup result is copied into the reply.
                clsTontinewebUserTransaction.SL_CODEMESSAGE = lstMiccomptewebResultat[0].SL_CODEMESSAGE;
                clsTontinewebUserTransaction.SL_RESULTAT = lstMiccomptewebResultat[0].SL_RESULTAT;
                clsTontinewebUserTransaction.SL_MESSAGE = lstMiccomptewebResultat[0].SL_MESSAGE;
                lst_clsTontinewebUserTransaction.Add(clsTontinewebUserTransaction);
                return lst_clsTontinewebUserTransaction;
            }
            else if (string.IsNullOrEmpty(SL_VERSIONAPK))
            {
                // APK version missing: reply MSB0001.
                TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                lstMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0001", "01");
                clsTontinewebUserTransaction.SL_CODEMESSAGE = lstMiccomptewebResultat[0].SL_CODEMESSAGE;
                clsTontinewebUserTransaction.SL_RESULTAT = lstMiccomptewebResultat[0].SL_RESULTAT;
                clsTontinewebUserTransaction.SL_MESSAGE = lstMiccomptewebResultat[0].SL_MESSAGE;
                lst_clsTontinewebUserTransaction.Add(clsTontinewebUserTransaction);
                return lst_clsTontinewebUserTransaction;
            }
            else if (string.IsNullOrEmpty(OS_MACADRESSE))
            {
                // Device address missing: reply MSB0241; the same value is later used for the
                // licence check.
                TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                lstMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0241", "01");
                clsTontinewebUserTransaction.SL_CODEMESSAGE = lstMiccomptewebResultat[0].SL_CODEMESSAGE;
                clsTontinewebUserTransaction.SL_RESULTAT = lstMiccomptewebResultat[0].SL_RESULTAT;
                clsTontinewebUserTransaction.SL_MESSAGE = lstMiccomptewebResultat[0].SL_MESSAGE;
                lst_clsTontinewebUserTransaction.Add(clsTontinewebUserTransaction);
                return lst_clsTontinewebUserTransaction;
            }
            else if (string.IsNullOrEmpty(AG_CODEAGENCE))
            {
                // Agency code missing: reply MSB0027; the agency is needed for the account lookup
                // further down.
                TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                lstMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0027", "01");
                clsTontinewebUserTransaction.SL_CODEMESSAGE = lstMiccomptewebResultat[0].SL_CODEMESSAGE;
                clsTontinewebUserTransaction.SL_RESULTAT = lstMiccomptewebResultat[0].SL_RESULTAT;
                clsTontinewebUserTransaction.SL_MESSAGE = lstMiccomptewebResultat[0].SL_MESSAGE;
                lst_clsTontinewebUserTransaction.Add(clsTontinewebUserTransaction);
                return lst_clsTontinewebUserTransaction;
            }
            else if ((string.IsNullOrEmpty(OP_CODEOPERATEUR)) && (string.IsNullOrEmpty(CL_IDCLIENT)) && (string.IsNullOrEmpty(MB_IDTIERS)))
            {
                TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                lstMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0028", "01");
                clsTontinewebUserTransaction.SL_CODEMESSAGE = lstMiccomptewebResultat[0].SL_CODEMESSAGE;
                clsTontinewebUserTransaction.SL_RESULTAT = lstMiccomptewebResultat[0].SL_RESULTAT;
                clsTontinewebUserTransaction.SL_MESSAGE = lstMiccomptewebResultat[0].SL_MESSAGE;
                lst_clsTontinewebUserTransaction.Add(clsTontinewebUserTransaction);
                return lst_clsTontinewebUserTransaction;
            }
            else if (string.IsNullOrEmpty(CL_CODECLIENT))
            {
                // Client code missing: reply MSB0155; the client code is the second key of the
                // account lookup.
                TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                lstMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0155", "01");
                clsTontinewebUserTransaction.SL_CODEMESSAGE = lstMiccomptewebResultat[0].SL_CODEMESSAGE;
                clsTontinewebUserTransaction.SL_RESULTAT = lstMiccomptewebResultat[0].SL_RESULTAT;
                clsTontinewebUserTransaction.SL_MESSAGE = lstMiccomptewebResultat[0].SL_MESSAGE;
                lst_clsTontinewebUserTransaction.Add(clsTontinewebUserTransaction);
                return lst_clsTontinewebUserTransaction;
            }
            else if (string.IsNullOrEmpty(CT_IDCARTE))
            {
                // Card id missing: reply MSB0257; the card id is forwarded unchanged to the
                // listing.
                TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                lstMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0257", "01");
                clsTontinewebUserTransaction.SL_CODEMESSAGE = lstMiccomptewebResultat[0].SL_CODEMESSAGE;
                clsTontinewebUserTransaction.SL_RESULTAT = lstMiccomptewebResultat[0].SL_RESULTAT;
                clsTontinewebUserTransaction.SL_MESSAGE = lstMiccomptewebResultat[0].SL_MESSAGE;
                lst_clsTontinewebUserTransaction.Add(clsTontinewebUserTransaction);
                return lst_clsTontinewebUserTransaction;
            }
            else
            {


                // An all-digit client code is left-padded with zeros to eight digits, so "1234"
                // becomes "00001234"; other codes pass unchanged. The padding happens before the
                // account lookup and the listing, so both receive the padded value.
                if (TontineMobile.WSTOOLS.clsChaineCaractere.ClasseChaineCaractere.isDigit(CL_CODECLIENT))
                    CL_CODECLIENT = string.Format("{0:00000000}", double.Parse(CL_CODECLIENT));

                // Both dates must be present (MSB0030, MSB0031) before either is format-checked by
                // pvgTestSiDate1 (MSB0032, MSB0033). A missing second date is therefore reported
                // even when the first date is malformed.
                if (string.IsNullOrEmpty(MC_DATEPIECE1))
                {
                    TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    lstMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0030", "01");
                    clsTontinewebUserTransaction.SL_CODEMESSAGE = lstMiccomptewebResultat[0].SL_CODEMESSAGE;
                    clsTontinewebUserTransaction.SL_RESULTAT = lstMiccomptewebResultat[0].SL_RESULTAT;
                    clsTontinewebUserTransaction.SL_MESSAGE = lstMiccomptewebResultat[0].SL_MESSAGE;
                    lst_clsTontinewebUserTransaction.Add(clsTontinewebUserTransaction);
                    return lst_clsTontinewebUserTransaction;
                }
                else if (string.IsNullOrEmpty(MC_DATEPIECE2))
                {
                    TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    lstMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0031", "01");
                    clsTontinewebUserTransaction.SL_CODEMESSAGE = lstMiccomptewebResultat[0].SL_CODEMESSAGE;
                    clsTontinewebUserTransaction.SL_RESULTAT = lstMiccomptewebResultat[0].SL_RESULTAT;
                    clsTontinewebUserTransaction.SL_MESSAGE = lstMiccomptewebResultat[0].SL_MESSAGE;
                    lst_clsTontinewebUserTransaction.Add(clsTontinewebUserTransaction);
                    return lst_clsTontinewebUserTransaction;
                }
                else if (!WEB.WSTOOLS.clsDate.ClasseDate.pvgTestSiDate1(MC_DATEPIECE1))
                {
                    TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    lstMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0032", "01");
                    clsTontinewebUserTransaction.SL_CODEMESSAGE = lstMiccomptewebResultat[0].SL_CODEMESSAGE;
                    clsTontinewebUserTransaction.SL_RESULTAT = lstMiccomptewebResultat[0].SL_RESULTAT;
                    clsTontinewebUserTransaction.SL_MESSAGE = lstMiccomptewebResultat[0].SL_MESSAGE;
                    lst_clsTontinewebUserTransaction.Add(clsTontinewebUserTransaction);
                    return lst_clsTontinewebUserTransaction;
                }
                else if (!WEB.WSTOOLS.clsDate.ClasseDate.pvgTestSiDate1(MC_DATEPIECE2))
                {
                    TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    lstMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0033", "01");
                    clsTontinewebUserTransaction.SL_CODEMESSAGE = lstMiccomptewebResultat[0].SL_CODEMESSAGE;
                    clsTontinewebUserTransaction.SL_RESULTAT = lstMiccomptewebResultat[0].SL_RESULTAT;
                    clsTontinewebUserTransaction.SL_MESSAGE = lstMiccomptewebResultat[0].SL_MESSAGE;
                    lst_clsTontinewebUserTransaction.Add(clsTontinewebUserTransaction);
                    return lst_clsTontinewebUserTransaction;
                }
                else if (TontineMobile.WSTOOLS.clsChaineCaractere.ClasseChaineCaractere.isLetter(MC_NBRELIGNE) == true)
                {
                    TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    lstMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0007", "01");
                    clsTontinewebUserTransaction.SL_CODEMESSAGE = lstMiccomptewebResultat[0].SL_CODEMESSAGE;
                    clsTontinewebUserTransaction.SL_RESULTAT = lstMiccomptewebResultat[0].SL_RESULTAT;
                    clsTontinewebUserTransaction.SL_MESSAGE = lstMiccomptewebResultat[0].SL_MESSAGE;
                    lst_clsTontinewebUserTransaction.Add(clsTontinewebUserTransaction);
                    return lst_clsTontinewebUserTransaction;
                }
                else if (string.IsNullOrEmpty(MC_NBRELIGNE))
                {
                    TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    lstMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0007", "01");
                    clsTontinewebUserTransaction.SL_CODEMESSAGE = lstMiccomptewebResultat[0].SL_CODEMESSAGE;
                    clsTontinewebUserTransaction.SL_RESULTAT = lstMiccomptewebResultat[0].SL_RESULTAT;
                    clsTontinewebUserTransaction.SL_MESSAGE = lstMiccomptewebResultat[0].SL_MESSAGE;
                    lst_clsTontinewebUserTransaction.Add(clsTontinewebUserTransaction);
                    return lst_clsTontinewebUserTransaction;
                }
                else if (MC_NBRELIGNE == "0")
                {
                    TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    lstMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0007", "01");
                    clsTontinewebUserTransaction.SL_CODEMESSAGE = lstMiccomptewebResultat[0].SL_CODEMESSAGE;
                    clsTontinewebUserTransaction.SL_RESULTAT = lstMiccomptewebResultat[0].SL_RESULTAT;
                    clsTontinewebUserTransaction.SL_MESSAGE = lstMiccomptewebResultat[0].SL_MESSAGE;
                    lst_clsTontinewebUserTransaction.Add(clsTontinewebUserTransaction);
                    return lst_clsTontinewebUserTransaction;
                }
                else if (string.IsNullOrEmpty(SL_LOGIN))
                {
                    // Login, password and session key are only checked for presence here;
                    // pvgValidationdelaCledeSession checks them further down.
                    TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    lstMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0003", "01");
                    clsTontinewebUserTransaction.SL_CODEMESSAGE = lstMiccomptewebResultat[0].SL_CODEMESSAGE;
                    clsTontinewebUserTransaction.SL_RESULTAT = lstMiccomptewebResultat[0].SL_RESULTAT;
                    clsTontinewebUserTransaction.SL_MESSAGE = lstMiccomptewebResultat[0].SL_MESSAGE;
                    lst_clsTontinewebUserTransaction.Add(clsTontinewebUserTransaction);
                    return lst_clsTontinewebUserTransaction;
                }
                else if (string.IsNullOrEmpty(SL_MOTDEPASSE))
                {
                    TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    lstMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0004", "01");
                    clsTontinewebUserTransaction.SL_CODEMESSAGE = lstMiccomptewebResultat[0].SL_CODEMESSAGE;
                    clsTontinewebUserTransaction.SL_RESULTAT = lstMiccomptewebResultat[0].SL_RESULTAT;
                    clsTontinewebUserTransaction.SL_MESSAGE = lstMiccomptewebResultat[0].SL_MESSAGE;
                    lst_clsTontinewebUserTransaction.Add(clsTontinewebUserTransaction);
                    return lst_clsTontinewebUserTransaction;
                }
                else if (string.IsNullOrEmpty(SL_CLESESSION))
                {
                    TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    lstMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0005", "01");
                    clsTontinewebUserTransaction.SL_CODEMESSAGE = lstMiccomptewebResultat[0].SL_CODEMESSAGE;
                    clsTontinewebUserTransaction.SL_RESULTAT = lstMiccomptewebResultat[0].SL_RESULTAT;
                    clsTontinewebUserTransaction.SL_MESSAGE = lstMiccomptewebResultat[0].SL_MESSAGE;
                    lst_clsTontinewebUserTransaction.Add(clsTontinewebUserTransaction);
                    return lst_clsTontinewebUserTransaction;
                }
                else
                {
                    List<TontineMobile.BOJ.clsMiccompte> lstClsMiccompte = new List<TontineMobile.BOJ.clsMiccompte>();

                    // The encryption key and user are read from the OE_D and OE_X application
                    // settings and placed on clsDonnee before the account lookup.
                    clsObjetEnvoi.OE_D = System.Configuration.ConfigurationManager.AppSettings["OE_D"];
                    clsObjetEnvoi.OE_X = System.Configuration.ConfigurationManager.AppSettings["OE_X"];
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    clsDonnee.vogUtilisateur = clsObjetEnvoi.OE_X;
                    // This call goes through the class member this.clsTontinewebWSBLL, not a local
                    // instance, and looks up accounts by agency and the padded client code.
                    lstClsMiccompte = this.clsTontinewebWSBLL.pvgSelectPourReleveCompte(clsDonnee, new string[] { AG_CODEAGENCE, CL_CODECLIENT });

                    string CO_CODECOMPTE = "";

                    // Each pass overwrites CO_CODECOMPTE, so the last account wins: with accounts
                    // A then B, B is used. With no accounts the value stays "" and the no-account
                    // branch runs.
                    for (int i = 0; i < lstClsMiccompte.Count; i++)
                    {
                        CO_CODECOMPTE = lstClsMiccompte[i].CO_CODECOMPTE;
                    }

                    // This branch runs outside any database transaction and validates the session
                    // with the same arguments and "03" code as the main path.
                    if (string.IsNullOrEmpty(CO_CODECOMPTE))
                    {
                        TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();
                        clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                        //Sans session valide, le refus de la session plutot que l'absence de compte
                        lstMiccomptewebResultat = clsTontinewebWSBLL.pvgValidationdelaCledeSession(clsDonnee, LG_CODELANGUE, SL_LOGIN, SL_MOTDEPASSE, SL_CLESESSION, SL_VERSIONAPK, "03");
                        // The MSB0278 message replaces the result only when the session validates
                        // as "TRUE"; a refused session's own result is returned as it stands.
                        if (lstMiccomptewebResultat[0].SL_RESULTAT == "TRUE")
                            lstMiccomptewebResultat = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0278", "01");
                        clsTontinewebUserTransaction.SL_CODEMESSAGE = lstMiccomptewebResultat[0].SL_CODEMESSAGE;
                        clsTontinewebUserTransaction.SL_RESULTAT = lstMiccomptewebResultat[0].SL_RESULTAT;
                        clsTontinewebUserTransaction.SL_MESSAGE = lstMiccomptewebResultat[0].SL_MESSAGE;
                        lst_clsTontinewebUserTransaction.Add(clsTontinewebUserTransaction);
                        return lst_clsTontinewebUserTransaction;
                    }
                    else
                    {
                        // The try covers the session check, the licence check and the listing, so
                        // an exception from any of them becomes a FALSE entry in the reply rather
                        // than leaving the method.
                        try
                        {
                            // The transaction is opened before the validations, so the early
                            // returns after a failed session or licence check still pass through
                            // finally, which ends it.
                            clsDonnee.pvgDemarrerTransaction();

                            TontineMobile.WSBLL.clsTontinewebWSBLL clsTontinewebWSBLL = new TontineMobile.WSBLL.clsTontinewebWSBLL();

                            // Same validation call as the no-account branch; a "FALSE" result is
                            // copied into the reply and returned.
                            lstMiccomptewebResultat = clsTontinewebWSBLL.pvgValidationdelaCledeSession(clsDonnee, LG_CODELANGUE, SL_LOGIN, SL_MOTDEPASSE, SL_CLESESSION, SL_VERSIONAPK, "03");
                            if (lstMiccomptewebResultat[0].SL_RESULTAT == "FALSE")
                            {
                                clsTontinewebUserTransaction.SL_CODEMESSAGE = lstMiccomptewebResultat[0].SL_CODEMESSAGE;
                                clsTontinewebUserTransaction.SL_RESULTAT = lstMiccomptewebResultat[0].SL_RESULTAT;
                                clsTontinewebUserTransaction.SL_MESSAGE = lstMiccomptewebResultat[0].SL_MESSAGE;
                                lst_clsTontinewebUserTransaction.Add(clsTontinewebUserTransaction);
                                return lst_clsTontinewebUserTransaction;
                            }

                            // The licence is checked against the device address with code "02",
                            // and only after the session has been accepted.
                            lstMiccomptewebResultat = clsTontinewebWSBLL.pvgValidationdelaLicence(clsDonnee, LG_CODELANGUE, OS_MACADRESSE, "02");
                            if (lstMiccomptewebResultat[0].SL_RESULTAT == "FALSE")
                            {
                                clsTontinewebUserTransaction.SL_CODEMESSAGE = lstMiccomptewebResultat[0].SL_CODEMESSAGE;
                                clsTontinewebUserTransaction.SL_RESULTAT = lstMiccomptewebResultat[0].SL_RESULTAT;
                                clsTontinewebUserTransaction.SL_MESSAGE = lstMiccomptewebResultat[0].SL_MESSAGE;
                                lst_clsTontinewebUserTransaction.Add(clsTontinewebUserTransaction);
                                return lst_clsTontinewebUserTransaction;
                            }


                            // On success the whole list is replaced by the business layer's
                            // result, built with the account code found above. MC_NBRELIGNE is
                            // converted here: text int.Parse cannot read, such as "1.5" or a
                            // number beyond the int range, throws an exception that the general
                            // catch turns into a FALSE entry.
                            lst_clsTontinewebUserTransaction = clsTontinewebWSBLL.pvgUserTransaction(clsDonnee, LG_CODELANGUE,
                                AG_CODEAGENCE, OP_CODEOPERATEUR, CL_IDCLIENT, MB_IDTIERS,
                                CL_CODECLIENT, CO_CODECOMPTE, MC_DATEPIECE1, MC_DATEPIECE2, int.Parse(MC_NBRELIGNE),
                                CT_IDCARTE);

                        }
                        catch (System.Data.SqlClient.SqlException se)
                        {
                            // SqlException is caught first because C# requires the more specific
                            // catch before Exception. Only SL_RESULTAT and SL_MESSAGE are set;
                            // SL_CODEMESSAGE is left unset.
                            clsTontinewebUserTransaction.SL_RESULTAT = "FALSE";
                            clsTontinewebUserTransaction.SL_MESSAGE = se.Message;
                            lst_clsTontinewebUserTransaction.Add(clsTontinewebUserTransaction);
                        }
                        catch (Exception e)
                        {
                            // Any other exception is reported with its own message text and the
                            // same FALSE result.
                            clsTontinewebUserTransaction.SL_RESULTAT = "FALSE";
                            clsTontinewebUserTransaction.SL_MESSAGE = e.Message;
                            lst_clsTontinewebUserTransaction.Add(clsTontinewebUserTransaction);
                        }
                        finally
                        {
                            // Only the first entry is read. A failed validation or a caught
                            // exception leaves a FALSE entry there, which calls SetValue(false)
                            // before OR_BOOLEEN is negated and passed to pvgTerminerTransaction.
                            // Any other outcome leaves clsObjetRetour as constructed.
                            if (lst_clsTontinewebUserTransaction[0].SL_RESULTAT == "FALSE") clsObjetRetour.SetValue(false);
                            clsDonnee.pvgTerminerTransaction(!clsObjetRetour.OR_BOOLEEN);
                        }
                        // Reached after finally on success and after a caught exception; the early
                        // returns inside the try have already left the method.
                        return lst_clsTontinewebUserTransaction;
                    }

                }
            }
        }
    }

}
