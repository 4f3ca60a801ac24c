/*
 * Implements four service operations that return lists of clsMiccommercial,
 * clsSituationmatrimoniale, clsTontineCarteTypecarnet and clsPays items. Each operation checks its
 * request fields in a fixed order. On the first empty field it returns a one-item list carrying a
 * message fetched through clsTontinewebWSBLL.pvgMobileSystemeException. When every field is
 * present, it reads OE_D and OE_X from AppSettings into the class's clsDonnee, starts a
 * transaction, validates the session with pvgValidationdelaCledeSession, and only then asks
 * clsTontinewebWSBLL for the data. A rejected session or a caught exception is reported in-band as
 * a single item whose SL_RESULTAT is "FALSE", and the finally block calls pvgTerminerTransaction
 * whenever the try is entered.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using TontineMobile.BOJ;
using TontineMobile.WSBLL;
using TontineMobile.WSTOOLS;


namespace TontineMobile.WCF
{
    public partial class TontinewebClasse : ITontinewebClasse
    {
        /// <summary>
        /// Returns the clsMiccommercial items selected by TYPEOPERATION and CM_IDCOMMERCIAL, once
        /// the request fields and the session key have been checked. Errors come back in the same
        /// list type rather than as faults: a single element whose SL_RESULTAT and SL_MESSAGE
        /// describe the problem. A caller therefore has to look at the first element before
        /// treating the list as data.
        /// </summary>
        public List<clsMiccommercial> pvgChargerDansDataSetPourComboCommercial(string DATEJOURNEE,
                                                                               string TYPEOPERATION,
                                                                               string CM_IDCOMMERCIAL,
                                                                               string SL_LOGIN,
                                                                               string SL_MOTDEPASSE,
                                                                               string SL_CLESESSION,
                                                                               string SL_VERSIONAPK,
                                                                               string LG_CODELANGUE,
                                                                               string OS_MACADRESSE)
        {
            // Created per call. Its OR_BOOLEEN is the value the finally block negates to decide
            // how the transaction ends, and in this method only the catch blocks call anything on
            // it.
            var clsObjetRetour = new clsObjetRetour();
            // Fresh per call. Its OE_D and OE_X are filled from AppSettings only inside the try,
            // so the early-exit branches below copy the OE_D of this new, unfilled object into
            // clsDonnee.
            var clsObjetEnvoi = new clsObjetEnvoi();
            var clsMiccommercials = new List<clsMiccommercial>();
            // Single item reused by whichever error branch runs. Each branch returns, so at most
            // one branch fills it and it never carries two messages.
            var clsMiccommercial = new clsMiccommercial();
            var clsMiccomptewebResultats = new List<clsMiccomptewebResultat>();

            // A missing operation type defaults to "01". A call with TYPEOPERATION null or "" is
            // therefore treated as "01", both in the "02" check below and in the final BLL call.
            if (string.IsNullOrEmpty(TYPEOPERATION))
            {
                TYPEOPERATION = "01";
            }

            // Turns null into an empty string, so the value handed to the BLL call is never null.
            // An empty value stays empty and still counts as missing in the "02" check.
            if (string.IsNullOrEmpty(CM_IDCOMMERCIAL))
            {
                CM_IDCOMMERCIAL = "";
            }

            // The language is checked first because every later branch fetches its message in
            // LG_CODELANGUE. In this branch the empty value itself is still passed to
            // pvgMobileSystemeException.
            if (string.IsNullOrEmpty(LG_CODELANGUE))
            {
                var clsTontinewebWSBLL = new clsTontinewebWSBLL();
                // Sets the clsDonnee key before the BLL message lookup. These branches run before
                // the try, so no transaction is opened for them and pvgTerminerTransaction is not
                // called.
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                // "MSB0255" picks the message for this case, and every pvgMobileSystemeException
                // call here passes "01" as the last argument. Only the first returned entry is
                // read; its code, result and message are copied onto the single item.
                clsMiccomptewebResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0255", "01");
                clsMiccommercial.SL_CODEMESSAGE = clsMiccomptewebResultats[0].SL_CODEMESSAGE;
                clsMiccommercial.SL_RESULTAT = clsMiccomptewebResultats[0].SL_RESULTAT;
                clsMiccommercial.SL_MESSAGE = clsMiccomptewebResultats[0].SL_MESSAGE;
                clsMiccommercials.Add(clsMiccommercial);
                return clsMiccommercials;
            }


            // Operation "02" needs a commercial id. For example, TYPEOPERATION "02" with
            // CM_IDCOMMERCIAL null (already turned into "") fails here and returns at once, while
            // "01" with an empty id passes on.
            if (TYPEOPERATION == "02" && string.IsNullOrEmpty(CM_IDCOMMERCIAL))
            {
                var clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsMiccomptewebResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0255", "01");
                clsMiccommercial.SL_CODEMESSAGE = clsMiccomptewebResultats[0].SL_CODEMESSAGE;
                clsMiccommercial.SL_RESULTAT = clsMiccomptewebResultats[0].SL_RESULTAT;
                // The code and result come from the "MSB0255" entry, but the text is replaced by a
                // fixed French message saying the commercial to exclude must be given. This text
                // therefore does not vary with LG_CODELANGUE.
                clsMiccommercial.SL_MESSAGE = "Le commercial à exclure doit être renseigné !!!";
                clsMiccommercials.Add(clsMiccommercial);
                return clsMiccommercials;
            }

            // The device MAC address is required before any version or credential check, and its
            // absence is reported with "MSB0241".
            if (string.IsNullOrEmpty(OS_MACADRESSE))
            {
                var clsMiccomptewebResultat = new clsMiccomptewebResultat();
                var clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsMiccomptewebResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0241", "01");
                clsMiccommercial.SL_CODEMESSAGE = clsMiccomptewebResultats[0].SL_CODEMESSAGE;
                clsMiccommercial.SL_RESULTAT = clsMiccomptewebResultats[0].SL_RESULTAT;
                clsMiccommercial.SL_MESSAGE = clsMiccomptewebResultats[0].SL_MESSAGE;
                clsMiccommercials.Add(clsMiccommercial);
                return clsMiccommercials;
            }

            // The APK version is checked ahead of the login, so a request missing both gets only
            // the "MSB0001" message.
            if (string.IsNullOrEmpty(SL_VERSIONAPK))
            {
                var clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsMiccomptewebResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0001", "01");
                clsMiccommercial.SL_CODEMESSAGE = clsMiccomptewebResultats[0].SL_CODEMESSAGE;
                clsMiccommercial.SL_RESULTAT = clsMiccomptewebResultats[0].SL_RESULTAT;
                clsMiccommercial.SL_MESSAGE = clsMiccomptewebResultats[0].SL_MESSAGE;
                clsMiccommercials.Add(clsMiccommercial);
                return clsMiccommercials;
            }

            // Each check returns on its own, so exactly one message is reported even when several
            // fields are empty.
            if (string.IsNullOrEmpty(SL_LOGIN))
            {
                var clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsMiccomptewebResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0003", "01");
                clsMiccommercial.SL_CODEMESSAGE = clsMiccomptewebResultats[0].SL_CODEMESSAGE;
                clsMiccommercial.SL_RESULTAT = clsMiccomptewebResultats[0].SL_RESULTAT;
                clsMiccommercial.SL_MESSAGE = clsMiccomptewebResultats[0].SL_MESSAGE;
                clsMiccommercials.Add(clsMiccommercial);
                return clsMiccommercials;
            }

            // Login, password, session key and APK version are later passed together to
            // pvgValidationdelaCledeSession, which is reached only when all of them are non-empty.
            if (string.IsNullOrEmpty(SL_MOTDEPASSE))
            {
                var clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsMiccomptewebResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0004", "01");
                clsMiccommercial.SL_CODEMESSAGE = clsMiccomptewebResultats[0].SL_CODEMESSAGE;
                clsMiccommercial.SL_RESULTAT = clsMiccomptewebResultats[0].SL_RESULTAT;
                clsMiccommercial.SL_MESSAGE = clsMiccomptewebResultats[0].SL_MESSAGE;
                clsMiccommercials.Add(clsMiccommercial);
                return clsMiccommercials;
            }

            // The session key is the last required field. Past this point, LG_CODELANGUE,
            // OS_MACADRESSE, SL_VERSIONAPK, SL_LOGIN, SL_MOTDEPASSE and SL_CLESESSION are all
            // non-empty, and TYPEOPERATION and CM_IDCOMMERCIAL have been defaulted.
            if (string.IsNullOrEmpty(SL_CLESESSION))
            {
                var clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsMiccomptewebResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0005", "01");
                clsMiccommercial.SL_CODEMESSAGE = clsMiccomptewebResultats[0].SL_CODEMESSAGE;
                clsMiccommercial.SL_RESULTAT = clsMiccomptewebResultats[0].SL_RESULTAT;
                clsMiccommercial.SL_MESSAGE = clsMiccomptewebResultats[0].SL_MESSAGE;
                clsMiccommercials.Add(clsMiccommercial);
                return clsMiccommercials;
            }

            // Everything from the configuration read onward sits inside the try. Any exception,
            // including one from the session check or the data load, becomes a one-item FALSE list
            // instead of leaving the method.
            try
            {
                // The OE_D and OE_X settings are read from the application configuration on every
                // call, then copied into clsDonnee as vogCleCryptage and vogUtilisateur.
                clsObjetEnvoi.OE_D = System.Configuration.ConfigurationManager.AppSettings["OE_D"];
                clsObjetEnvoi.OE_X = System.Configuration.ConfigurationManager.AppSettings["OE_X"];
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsDonnee.vogUtilisateur = clsObjetEnvoi.OE_X;
                // The transaction starts only after clsDonnee holds the configured values. The
                // finally block below runs on every exit from the try, including the early return
                // for a rejected session.
                clsDonnee.pvgDemarrerTransaction();
                var clsTontinewebWSBLL = new clsTontinewebWSBLL();
                // Validates login, password, session key and APK version in the requested
                // language, with "03" as the last argument, as in the other three operations here.
                clsMiccomptewebResultats = clsTontinewebWSBLL.pvgValidationdelaCledeSession(clsDonnee, LG_CODELANGUE, SL_LOGIN,
                    SL_MOTDEPASSE, SL_CLESESSION, SL_VERSIONAPK, "03");
                // Only the exact string "FALSE" in the first entry stops the call; any other
                // value, including different casing, lets the data load run. The return inside the
                // try still passes through the finally.
                if (clsMiccomptewebResultats[0].SL_RESULTAT == "FALSE")
                {
                    clsMiccommercial.SL_CODEMESSAGE = clsMiccomptewebResultats[0].SL_CODEMESSAGE;
                    clsMiccommercial.SL_RESULTAT = clsMiccomptewebResultats[0].SL_RESULTAT;
                    clsMiccommercial.SL_MESSAGE = clsMiccomptewebResultats[0].SL_MESSAGE;
                    clsMiccommercials.Add(clsMiccommercial);
                    return clsMiccommercials;
                }
                // Receives the defaulted TYPEOPERATION and CM_IDCOMMERCIAL. The list it returns
                // replaces the empty one created above and becomes the method's result as is.
                clsMiccommercials = clsTontinewebWSBLL.pvgChargerDansDataSetPourComboCommercial(clsDonnee, LG_CODELANGUE,
                    TYPEOPERATION, CM_IDCOMMERCIAL);
            }
            catch (System.Data.SqlClient.SqlException exception)
            {
                // Records the failure on clsObjetRetour before the finally block reads OR_BOOLEEN,
                // so the value passed to pvgTerminerTransaction is computed after this call.
                clsObjetRetour.SetValueMessage(false, exception.Message);
                // Any list built so far is dropped for one item carrying only SL_RESULTAT "FALSE"
                // and the exception text. Unlike the validation branches, SL_CODEMESSAGE is left
                // unset.
                clsMiccommercials = new List<clsMiccommercial> { new clsMiccommercial { SL_RESULTAT = "FALSE", SL_MESSAGE = exception.Message } };
            }
            catch (Exception exception)
            {
                // Same handling for every other exception type. This catch must stay after the
                // SqlException one, because C# rejects a specific catch placed after a general
                // one.
                clsObjetRetour.SetValueMessage(false, exception.Message);
                clsMiccommercials = new List<clsMiccommercial> { new clsMiccommercial { SL_RESULTAT = "FALSE", SL_MESSAGE = exception.Message } };
            }
            finally
            {
                // Passes the negation of OR_BOOLEEN to pvgTerminerTransaction. This runs after a
                // normal load, a rejected session and a caught exception alike.
                clsDonnee.pvgTerminerTransaction(Convert.ToBoolean(!clsObjetRetour.OR_BOOLEEN));
            }

            // Holds either the BLL result or the error item built by a catch.
            return clsMiccommercials;
        }


        /// <summary>
        /// Returns the clsSituationmatrimoniale items for LG_CODELANGUE after the same field and
        /// session checks as the commercial list, with no operation type or commercial filter.
        /// Errors come back as a single element with SL_RESULTAT and SL_MESSAGE set.
        /// </summary>
        public List<clsSituationmatrimoniale> pvgChargerDansDataSetPourComboSituationMatrimoniale(
            string DATEJOURNEE, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK,
            string LG_CODELANGUE, string OS_MACADRESSE)
        {
            // Its OR_BOOLEEN, touched only by the catch blocks, is negated in the finally to end
            // the transaction.
            var clsObjetRetour = new clsObjetRetour();
            var clsObjetEnvoi = new clsObjetEnvoi();
            var clsSituationmatrimoniales = new List<clsSituationmatrimoniale>();
            var clsSituationmatrimoniale = new clsSituationmatrimoniale();
            var clsMiccomptewebResultats = new List<clsMiccomptewebResultat>();

            // No defaults are applied in this operation. The checks run in the order language, MAC
            // address, APK version, login, password, session key, and the first empty field
            // decides the message.
            if (string.IsNullOrEmpty(LG_CODELANGUE))
            {
                var clsTontinewebWSBLL = new clsTontinewebWSBLL();
                // OE_D here belongs to the clsObjetEnvoi just created, because configuration is
                // read only inside the try.
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                // Looks up "MSB0255" and copies the first entry's code, result and message onto
                // the returned item. No transaction is involved in this branch or the ones that
                // follow.
                clsMiccomptewebResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0255", "01");
                clsSituationmatrimoniale.SL_CODEMESSAGE = clsMiccomptewebResultats[0].SL_CODEMESSAGE;
                clsSituationmatrimoniale.SL_RESULTAT = clsMiccomptewebResultats[0].SL_RESULTAT;
                clsSituationmatrimoniale.SL_MESSAGE = clsMiccomptewebResultats[0].SL_MESSAGE;
                clsSituationmatrimoniales.Add(clsSituationmatrimoniale);
                return clsSituationmatrimoniales;
            }


            // A missing MAC address is reported with "MSB0241" before any credential is examined.
            if (string.IsNullOrEmpty(OS_MACADRESSE))
            {
                var clsMiccomptewebResultat = new clsMiccomptewebResultat();
                var clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsMiccomptewebResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0241", "01");
                clsSituationmatrimoniale.SL_CODEMESSAGE = clsMiccomptewebResultats[0].SL_CODEMESSAGE;
                clsSituationmatrimoniale.SL_RESULTAT = clsMiccomptewebResultats[0].SL_RESULTAT;
                clsSituationmatrimoniale.SL_MESSAGE = clsMiccomptewebResultats[0].SL_MESSAGE;
                clsSituationmatrimoniales.Add(clsSituationmatrimoniale);
                return clsSituationmatrimoniales;
            }

            // A missing APK version is reported ahead of a missing login or password.
            if (string.IsNullOrEmpty(SL_VERSIONAPK))
            {
                var clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsMiccomptewebResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0001", "01");
                clsSituationmatrimoniale.SL_CODEMESSAGE = clsMiccomptewebResultats[0].SL_CODEMESSAGE;
                clsSituationmatrimoniale.SL_RESULTAT = clsMiccomptewebResultats[0].SL_RESULTAT;
                clsSituationmatrimoniale.SL_MESSAGE = clsMiccomptewebResultats[0].SL_MESSAGE;
                clsSituationmatrimoniales.Add(clsSituationmatrimoniale);
                return clsSituationmatrimoniales;
            }

            // Login, password and session key are checked one at a time, so the message names the
            // first missing credential.
            if (string.IsNullOrEmpty(SL_LOGIN))
            {
                var clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsMiccomptewebResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0003", "01");
                clsSituationmatrimoniale.SL_CODEMESSAGE = clsMiccomptewebResultats[0].SL_CODEMESSAGE;
                clsSituationmatrimoniale.SL_RESULTAT = clsMiccomptewebResultats[0].SL_RESULTAT;
                clsSituationmatrimoniale.SL_MESSAGE = clsMiccomptewebResultats[0].SL_MESSAGE;
                clsSituationmatrimoniales.Add(clsSituationmatrimoniale);
                return clsSituationmatrimoniales;
            }

            if (string.IsNullOrEmpty(SL_MOTDEPASSE))
            {
                var clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsMiccomptewebResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0004", "01");
                clsSituationmatrimoniale.SL_CODEMESSAGE = clsMiccomptewebResultats[0].SL_CODEMESSAGE;
                clsSituationmatrimoniale.SL_RESULTAT = clsMiccomptewebResultats[0].SL_RESULTAT;
                clsSituationmatrimoniale.SL_MESSAGE = clsMiccomptewebResultats[0].SL_MESSAGE;
                clsSituationmatrimoniales.Add(clsSituationmatrimoniale);
                return clsSituationmatrimoniales;
            }

            // Last required field. After it, all six inputs are non-empty and the try can validate
            // the session.
            if (string.IsNullOrEmpty(SL_CLESESSION))
            {
                var clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsMiccomptewebResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0005", "01");
                clsSituationmatrimoniale.SL_CODEMESSAGE = clsMiccomptewebResultats[0].SL_CODEMESSAGE;
                clsSituationmatrimoniale.SL_RESULTAT = clsMiccomptewebResultats[0].SL_RESULTAT;
                clsSituationmatrimoniale.SL_MESSAGE = clsMiccomptewebResultats[0].SL_MESSAGE;
                clsSituationmatrimoniales.Add(clsSituationmatrimoniale);
                return clsSituationmatrimoniales;
            }

            try
            {
                // Configuration values are loaded per call and placed on clsDonnee before the
                // transaction starts.
                clsObjetEnvoi.OE_D = System.Configuration.ConfigurationManager.AppSettings["OE_D"];
                clsObjetEnvoi.OE_X = System.Configuration.ConfigurationManager.AppSettings["OE_X"];
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsDonnee.vogUtilisateur = clsObjetEnvoi.OE_X;
                // From here on, pvgTerminerTransaction in the finally is called on whichever exit
                // is taken.
                clsDonnee.pvgDemarrerTransaction();
                var clsTontinewebWSBLL = new clsTontinewebWSBLL();
                // Uses the same arguments and the "03" value as the commercial list.
                clsMiccomptewebResultats = clsTontinewebWSBLL.pvgValidationdelaCledeSession(clsDonnee, LG_CODELANGUE, SL_LOGIN,
                    SL_MOTDEPASSE, SL_CLESESSION, SL_VERSIONAPK, "03");
                // A first entry of exactly "FALSE" returns its code, result and message as the
                // single item, and the finally still runs.
                if (clsMiccomptewebResultats[0].SL_RESULTAT == "FALSE")
                {
                    clsSituationmatrimoniale.SL_CODEMESSAGE = clsMiccomptewebResultats[0].SL_CODEMESSAGE;
                    clsSituationmatrimoniale.SL_RESULTAT = clsMiccomptewebResultats[0].SL_RESULTAT;
                    clsSituationmatrimoniale.SL_MESSAGE = clsMiccomptewebResultats[0].SL_MESSAGE;
                    clsSituationmatrimoniales.Add(clsSituationmatrimoniale);
                    return clsSituationmatrimoniales;
                }
                // Only the language is passed to the BLL, and the returned list becomes the
                // result.
                clsSituationmatrimoniales = clsTontinewebWSBLL.pvgChargerDansDataSetPourComboSituationMatrimoniale(clsDonnee,
                    LG_CODELANGUE);
            }
            catch (System.Data.SqlClient.SqlException exception)
            {
                // Called before the finally reads OR_BOOLEEN.
                clsObjetRetour.SetValueMessage(false, exception.Message);
                // Replaces the list with one item holding "FALSE" and the SQL error text, without
                // a message code.
                clsSituationmatrimoniales = new List<clsSituationmatrimoniale> { new clsSituationmatrimoniale { SL_RESULTAT = "FALSE", SL_MESSAGE = exception.Message } };
            }
            catch (Exception exception)
            {
                // Catches everything not already caught as SqlException, with identical handling.
                clsObjetRetour.SetValueMessage(false, exception.Message);
                clsSituationmatrimoniales = new List<clsSituationmatrimoniale> { new clsSituationmatrimoniale { SL_RESULTAT = "FALSE", SL_MESSAGE = exception.Message } };
            }
            finally
            {
                // Ends the transaction with the negated OR_BOOLEEN on every exit from the try.
                clsDonnee.pvgTerminerTransaction(Convert.ToBoolean(!clsObjetRetour.OR_BOOLEEN));
            }

            // Returns the BLL list, or the error item set by a catch.
            return clsSituationmatrimoniales;
        }


        /// <summary>
        /// Returns the clsTontineCarteTypecarnet items for LG_CODELANGUE, following exactly the
        /// sequence of the clsSituationmatrimoniale operation: six required-field checks,
        /// configuration, transaction, session validation, then the BLL load.
        /// </summary>
        public List<clsTontineCarteTypecarnet> pvgChargerDansDataSetPourComboTontineCarteTypeCarnet(
            string DATEJOURNEE, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK,
            string LG_CODELANGUE, string OS_MACADRESSE)
        {
            var clsObjetRetour = new clsObjetRetour();
            var clsObjetEnvoi = new clsObjetEnvoi();
            var clsTontineCarteTypecarnets = new List<clsTontineCarteTypecarnet>();
            // Carrier for the single error item; only one early branch can fill it before
            // returning.
            var clsTontineCarteTypecarnet = new clsTontineCarteTypecarnet();
            var clsMiccomptewebResultats = new List<clsMiccomptewebResultat>();

            // Language comes first so later messages can be looked up in LG_CODELANGUE. The empty
            // value is still passed on in this branch.
            if (string.IsNullOrEmpty(LG_CODELANGUE))
            {
                var clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsMiccomptewebResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0255", "01");
                clsTontineCarteTypecarnet.SL_CODEMESSAGE = clsMiccomptewebResultats[0].SL_CODEMESSAGE;
                clsTontineCarteTypecarnet.SL_RESULTAT = clsMiccomptewebResultats[0].SL_RESULTAT;
                clsTontineCarteTypecarnet.SL_MESSAGE = clsMiccomptewebResultats[0].SL_MESSAGE;
                clsTontineCarteTypecarnets.Add(clsTontineCarteTypecarnet);
                return clsTontineCarteTypecarnets;
            }


            // Reports "MSB0241" when no MAC address is sent, before any version or credential
            // check.
            if (string.IsNullOrEmpty(OS_MACADRESSE))
            {
                var clsMiccomptewebResultat = new clsMiccomptewebResultat();
                var clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsMiccomptewebResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0241", "01");
                clsTontineCarteTypecarnet.SL_CODEMESSAGE = clsMiccomptewebResultats[0].SL_CODEMESSAGE;
                clsTontineCarteTypecarnet.SL_RESULTAT = clsMiccomptewebResultats[0].SL_RESULTAT;
                clsTontineCarteTypecarnet.SL_MESSAGE = clsMiccomptewebResultats[0].SL_MESSAGE;
                clsTontineCarteTypecarnets.Add(clsTontineCarteTypecarnet);
                return clsTontineCarteTypecarnets;
            }

            if (string.IsNullOrEmpty(SL_VERSIONAPK))
            {
                var clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsMiccomptewebResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0001", "01");
                clsTontineCarteTypecarnet.SL_CODEMESSAGE = clsMiccomptewebResultats[0].SL_CODEMESSAGE;
                clsTontineCarteTypecarnet.SL_RESULTAT = clsMiccomptewebResultats[0].SL_RESULTAT;
                clsTontineCarteTypecarnet.SL_MESSAGE = clsMiccomptewebResultats[0].SL_MESSAGE;
                clsTontineCarteTypecarnets.Add(clsTontineCarteTypecarnet);
                return clsTontineCarteTypecarnets;
            }

            // The credential checks use "MSB0003", "MSB0004" and "MSB0005" in turn, as in the
            // other operations.
            if (string.IsNullOrEmpty(SL_LOGIN))
            {
                var clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsMiccomptewebResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0003", "01");
                clsTontineCarteTypecarnet.SL_CODEMESSAGE = clsMiccomptewebResultats[0].SL_CODEMESSAGE;
                clsTontineCarteTypecarnet.SL_RESULTAT = clsMiccomptewebResultats[0].SL_RESULTAT;
                clsTontineCarteTypecarnet.SL_MESSAGE = clsMiccomptewebResultats[0].SL_MESSAGE;
                clsTontineCarteTypecarnets.Add(clsTontineCarteTypecarnet);
                return clsTontineCarteTypecarnets;
            }

            if (string.IsNullOrEmpty(SL_MOTDEPASSE))
            {
                var clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsMiccomptewebResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0004", "01");
                clsTontineCarteTypecarnet.SL_CODEMESSAGE = clsMiccomptewebResultats[0].SL_CODEMESSAGE;
                clsTontineCarteTypecarnet.SL_RESULTAT = clsMiccomptewebResultats[0].SL_RESULTAT;
                clsTontineCarteTypecarnet.SL_MESSAGE = clsMiccomptewebResultats[0].SL_MESSAGE;
                clsTontineCarteTypecarnets.Add(clsTontineCarteTypecarnet);
                return clsTontineCarteTypecarnets;
            }

            // With the session key present, every value pvgValidationdelaCledeSession needs has
            // been supplied.
            if (string.IsNullOrEmpty(SL_CLESESSION))
            {
                var clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsMiccomptewebResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0005", "01");
                clsTontineCarteTypecarnet.SL_CODEMESSAGE = clsMiccomptewebResultats[0].SL_CODEMESSAGE;
                clsTontineCarteTypecarnet.SL_RESULTAT = clsMiccomptewebResultats[0].SL_RESULTAT;
                clsTontineCarteTypecarnet.SL_MESSAGE = clsMiccomptewebResultats[0].SL_MESSAGE;
                clsTontineCarteTypecarnets.Add(clsTontineCarteTypecarnet);
                return clsTontineCarteTypecarnets;
            }

            try
            {
                // AppSettings returns null for a key absent from configuration, and that null is
                // then what clsDonnee receives.
                clsObjetEnvoi.OE_D = System.Configuration.ConfigurationManager.AppSettings["OE_D"];
                clsObjetEnvoi.OE_X = System.Configuration.ConfigurationManager.AppSettings["OE_X"];
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsDonnee.vogUtilisateur = clsObjetEnvoi.OE_X;
                // The transaction opens inside the try so the finally can close it on each exit.
                clsDonnee.pvgDemarrerTransaction();
                var clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsMiccomptewebResultats = clsTontinewebWSBLL.pvgValidationdelaCledeSession(clsDonnee, LG_CODELANGUE, SL_LOGIN,
                    SL_MOTDEPASSE, SL_CLESESSION, SL_VERSIONAPK, "03");
                // A rejected session returns the first validation entry as the only item.
                if (clsMiccomptewebResultats[0].SL_RESULTAT == "FALSE")
                {
                    clsTontineCarteTypecarnet.SL_CODEMESSAGE = clsMiccomptewebResultats[0].SL_CODEMESSAGE;
                    clsTontineCarteTypecarnet.SL_RESULTAT = clsMiccomptewebResultats[0].SL_RESULTAT;
                    clsTontineCarteTypecarnet.SL_MESSAGE = clsMiccomptewebResultats[0].SL_MESSAGE;
                    clsTontineCarteTypecarnets.Add(clsTontineCarteTypecarnet);
                    return clsTontineCarteTypecarnets;
                }
                // Loads the list in the requested language, and its result replaces the empty
                // list.
                clsTontineCarteTypecarnets =
                    clsTontinewebWSBLL.pvgChargerDansDataSetPourComboTontineCarteTypeCarnet(clsDonnee, LG_CODELANGUE);
            }
            catch (System.Data.SqlClient.SqlException exception)
            {
                clsObjetRetour.SetValueMessage(false, exception.Message);
                // SQL errors collapse to one item with "FALSE" and the exception text.
                clsTontineCarteTypecarnets = new List<clsTontineCarteTypecarnet> { new clsTontineCarteTypecarnet { SL_RESULTAT = "FALSE", SL_MESSAGE = exception.Message } };
            }
            catch (Exception exception)
            {
                // Any other exception is handled the same way as a SqlException.
                clsObjetRetour.SetValueMessage(false, exception.Message);
                clsTontineCarteTypecarnets = new List<clsTontineCarteTypecarnet> { new clsTontineCarteTypecarnet { SL_RESULTAT = "FALSE", SL_MESSAGE = exception.Message } };
            }
            finally
            {
                // The negated OR_BOOLEEN is passed whether the try finished, returned early or
                // threw.
                clsDonnee.pvgTerminerTransaction(Convert.ToBoolean(!clsObjetRetour.OR_BOOLEEN));
            }

            // The BLL list on success, or the error item from a catch.
            return clsTontineCarteTypecarnets;
        }


        /// <summary>
        /// Returns the clsPays items for LG_CODELANGUE through the same checks, session validation
        /// and transaction handling as the two operations above. Errors arrive as a one-element
        /// list whose SL_RESULTAT is "FALSE" or whatever the message lookup supplied.
        /// </summary>
        public List<clsPays> pvgChargerDansDataSetPourComboPays(string DATEJOURNEE, string SL_LOGIN,
                                                                string SL_MOTDEPASSE, string SL_CLESESSION,
                                                                string SL_VERSIONAPK, string LG_CODELANGUE,
                                                                string OS_MACADRESSE)
        {
            var clsObjetRetour = new clsObjetRetour();
            var clsObjetEnvoi = new clsObjetEnvoi();
            var clsPayss = new List<clsPays>();
            var clsPays = new clsPays();
            var clsMiccomptewebResultats = new List<clsMiccomptewebResultat>();

            // An empty language ends the call with "MSB0255", before the device and credential
            // checks.
            if (string.IsNullOrEmpty(LG_CODELANGUE))
            {
                var clsTontinewebWSBLL = new clsTontinewebWSBLL();
                // Copies the OE_D of an unfilled clsObjetEnvoi, because AppSettings are only read
                // in the try.
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsMiccomptewebResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0255", "01");
                clsPays.SL_CODEMESSAGE = clsMiccomptewebResultats[0].SL_CODEMESSAGE;
                clsPays.SL_RESULTAT = clsMiccomptewebResultats[0].SL_RESULTAT;
                clsPays.SL_MESSAGE = clsMiccomptewebResultats[0].SL_MESSAGE;
                clsPayss.Add(clsPays);
                return clsPayss;
            }


            // The MAC address is required here too, checked second.
            if (string.IsNullOrEmpty(OS_MACADRESSE))
            {
                var clsMiccomptewebResultat = new clsMiccomptewebResultat();
                var clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsMiccomptewebResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0241", "01");
                clsPays.SL_CODEMESSAGE = clsMiccomptewebResultats[0].SL_CODEMESSAGE;
                clsPays.SL_RESULTAT = clsMiccomptewebResultats[0].SL_RESULTAT;
                clsPays.SL_MESSAGE = clsMiccomptewebResultats[0].SL_MESSAGE;
                clsPayss.Add(clsPays);
                return clsPayss;
            }

            // The version check precedes the login check, so it wins when both are empty.
            if (string.IsNullOrEmpty(SL_VERSIONAPK))
            {
                var clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsMiccomptewebResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0001", "01");
                clsPays.SL_CODEMESSAGE = clsMiccomptewebResultats[0].SL_CODEMESSAGE;
                clsPays.SL_RESULTAT = clsMiccomptewebResultats[0].SL_RESULTAT;
                clsPays.SL_MESSAGE = clsMiccomptewebResultats[0].SL_MESSAGE;
                clsPayss.Add(clsPays);
                return clsPayss;
            }

            if (string.IsNullOrEmpty(SL_LOGIN))
            {
                var clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsMiccomptewebResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0003", "01");
                clsPays.SL_CODEMESSAGE = clsMiccomptewebResultats[0].SL_CODEMESSAGE;
                clsPays.SL_RESULTAT = clsMiccomptewebResultats[0].SL_RESULTAT;
                clsPays.SL_MESSAGE = clsMiccomptewebResultats[0].SL_MESSAGE;
                clsPayss.Add(clsPays);
                return clsPayss;
            }

            if (string.IsNullOrEmpty(SL_MOTDEPASSE))
            {
                var clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsMiccomptewebResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0004", "01");
                clsPays.SL_CODEMESSAGE = clsMiccomptewebResultats[0].SL_CODEMESSAGE;
                clsPays.SL_RESULTAT = clsMiccomptewebResultats[0].SL_RESULTAT;
                clsPays.SL_MESSAGE = clsMiccomptewebResultats[0].SL_MESSAGE;
                clsPayss.Add(clsPays);
                return clsPayss;
            }

            // After this check all required inputs are present, and no early exit has touched the
            // transaction.
            if (string.IsNullOrEmpty(SL_CLESESSION))
            {
                var clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsMiccomptewebResultats = clsTontinewebWSBLL.pvgMobileSystemeException(clsDonnee, LG_CODELANGUE, "MSB0005", "01");
                clsPays.SL_CODEMESSAGE = clsMiccomptewebResultats[0].SL_CODEMESSAGE;
                clsPays.SL_RESULTAT = clsMiccomptewebResultats[0].SL_RESULTAT;
                clsPays.SL_MESSAGE = clsMiccomptewebResultats[0].SL_MESSAGE;
                clsPayss.Add(clsPays);
                return clsPayss;
            }

            try
            {
                // Configuration is read again on each call rather than held between calls.
                clsObjetEnvoi.OE_D = System.Configuration.ConfigurationManager.AppSettings["OE_D"];
                clsObjetEnvoi.OE_X = System.Configuration.ConfigurationManager.AppSettings["OE_X"];
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsDonnee.vogUtilisateur = clsObjetEnvoi.OE_X;
                // Started after clsDonnee receives the configured key and user.
                clsDonnee.pvgDemarrerTransaction();
                var clsTontinewebWSBLL = new clsTontinewebWSBLL();
                // Same session validation and "03" value as the other operations.
                clsMiccomptewebResultats = clsTontinewebWSBLL.pvgValidationdelaCledeSession(clsDonnee, LG_CODELANGUE, SL_LOGIN,
                    SL_MOTDEPASSE, SL_CLESESSION, SL_VERSIONAPK, "03");
                // Stops on a first entry of exactly "FALSE", returning it as the single item.
                if (clsMiccomptewebResultats[0].SL_RESULTAT == "FALSE")
                {
                    clsPays.SL_CODEMESSAGE = clsMiccomptewebResultats[0].SL_CODEMESSAGE;
                    clsPays.SL_RESULTAT = clsMiccomptewebResultats[0].SL_RESULTAT;
                    clsPays.SL_MESSAGE = clsMiccomptewebResultats[0].SL_MESSAGE;
                    clsPayss.Add(clsPays);
                    return clsPayss;
                }
                // The BLL receives only clsDonnee and the language; its list replaces the empty
                // one.
                clsPayss = clsTontinewebWSBLL.pvgChargerDansDataSetPourComboPays(clsDonnee, LG_CODELANGUE);
            }
            catch (System.Data.SqlClient.SqlException exception)
            {
                // Marks failure on clsObjetRetour ahead of the finally.
                clsObjetRetour.SetValueMessage(false, exception.Message);
                // One item with "FALSE" and the SQL message; no message code is set.
                clsPayss = new List<clsPays> { new clsPays { SL_RESULTAT = "FALSE", SL_MESSAGE = exception.Message } };
            }
            catch (Exception exception)
            {
                clsObjetRetour.SetValueMessage(false, exception.Message);
                // The general catch builds the same single error item as the SqlException one.
                clsPayss = new List<clsPays> { new clsPays { SL_RESULTAT = "FALSE", SL_MESSAGE = exception.Message } };
            }
            finally
            {
                // Ends the transaction using the negated OR_BOOLEEN, after success, rejection or
                // exception.
                clsDonnee.pvgTerminerTransaction(Convert.ToBoolean(!clsObjetRetour.OR_BOOLEEN));
            }

            // Returns the loaded list or the error item from a catch.
            return clsPayss;

        }
    }
}
