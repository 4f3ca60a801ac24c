/*
 * Exposes three service operations that validate the raw string parameters of a mobile request and
 * then pass them to the matching clsTontinewebWSBLL method inside a transaction on the shared
 * clsDonnee object. Each call first copies the OE_D and OE_X application settings onto clsDonnee,
 * so any BLL call made later uses them. Most failed checks return a single error object whose code
 * and result come from pvgMobileSystemeException, and some of them replace the message with fixed
 * French text. Only after every check passes does a method open the transaction. The finally block
 * then reads element 0 of the result list to decide the flag passed to pvgTerminerTransaction.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using TontineMobile.BOJ;
using TontineMobile.WSBLL;
using TontineMobile.WSTOOLS;

namespace TontineMobile.WCF
{
    public partial class TontinewebClasse : ITontinewebClasse
    {
        /// <summary>
        /// Returns a commission result for the given amounts, service code and operation type. Only
        /// element 0 of the list built by the BLL, or by a check or catch below, reaches the
        /// caller.
        /// </summary>
        public clsCommissioncinetpay pvgCommissioncinetpay(string MONTANT, string MONTANTMF, string CODESERVICE, string TYPEOPERATION, string LG_CODELANGUE)
        {
            // Used only in the finally block, where it carries the failure flag that is turned
            // into the argument of pvgTerminerTransaction.
            clsObjetRetour clsObjetRetour = new clsObjetRetour();
            clsObjetEnvoi clsObjetEnvoi = new clsObjetEnvoi();
            // These settings are read again on every call and written onto the shared clsDonnee
            // before any lookup, so each call sees the current configuration values.
            clsObjetEnvoi.OE_D = System.Configuration.ConfigurationManager.AppSettings["OE_D"];
            clsObjetEnvoi.OE_X = System.Configuration.ConfigurationManager.AppSettings["OE_X"];
            clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;// Cle de cryptage
            clsDonnee.vogUtilisateur = clsObjetEnvoi.OE_X;//Utilisateur

            // All early returns add one object to this list and return its first element, which
            // keeps the return path the same as the BLL path.
            List<clsCommissioncinetpay> V_lstCommissioncinetpay = new List<clsCommissioncinetpay>();
            clsCommissioncinetpay V_objCommissioncinetpay = new clsCommissioncinetpay();
            List<clsMiccomptewebResultat> V_lst = new List<clsMiccomptewebResultat>();

            // A null service code becomes an empty string, so the BLL call below never receives
            // null for it.
            if (string.IsNullOrEmpty(CODESERVICE)) CODESERVICE = "";

            // The language is checked first. Here the code, result and message are all copied from
            // the lookup, with the empty language value passed to it unchanged.
            if (string.IsNullOrEmpty(LG_CODELANGUE))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                V_lst = clsTontinewebWSBLL.pvgMobileSystemeException(this.clsDonnee, LG_CODELANGUE, "MSB0255", "01");
                V_objCommissioncinetpay.SL_CODEMESSAGE = V_lst[0].SL_CODEMESSAGE;
                V_objCommissioncinetpay.SL_RESULTAT = V_lst[0].SL_RESULTAT;
                V_objCommissioncinetpay.SL_MESSAGE = V_lst[0].SL_MESSAGE;
                V_lstCommissioncinetpay.Add(V_objCommissioncinetpay);
                return V_lstCommissioncinetpay[0];
            }
            // The code and result come from the lookup for MSB0255, but the message is replaced
            // with fixed text about the missing amount.
            if (string.IsNullOrEmpty(MONTANT))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                V_lst = clsTontinewebWSBLL.pvgMobileSystemeException(this.clsDonnee, LG_CODELANGUE, "MSB0255", "01");
                V_objCommissioncinetpay.SL_CODEMESSAGE = V_lst[0].SL_CODEMESSAGE;
                V_objCommissioncinetpay.SL_RESULTAT = V_lst[0].SL_RESULTAT;
                V_objCommissioncinetpay.SL_MESSAGE = "Le montant doit être renseigné !!!";
                V_lstCommissioncinetpay.Add(V_objCommissioncinetpay);
                return V_lstCommissioncinetpay[0];
            }

            // Same pattern as the amount check, with a message naming the second amount.
            if (string.IsNullOrEmpty(MONTANTMF))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                V_lst = clsTontinewebWSBLL.pvgMobileSystemeException(this.clsDonnee, LG_CODELANGUE, "MSB0255", "01");
                V_objCommissioncinetpay.SL_CODEMESSAGE = V_lst[0].SL_CODEMESSAGE;
                V_objCommissioncinetpay.SL_RESULTAT = V_lst[0].SL_RESULTAT;
                V_objCommissioncinetpay.SL_MESSAGE = "Le montant mf doit être renseigné !!!";
                V_lstCommissioncinetpay.Add(V_objCommissioncinetpay);
                return V_lstCommissioncinetpay[0];
            }

            //Un montant qui n'est pas un nombre va a la regle de gestion, qui en repond l'erreur
            double vlpMontant, vlpMontantMF;
            if (double.TryParse(MONTANTMF, out vlpMontantMF) && double.TryParse(MONTANT, out vlpMontant) && vlpMontantMF > 0 && vlpMontant > 0)
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                V_lst = clsTontinewebWSBLL.pvgMobileSystemeException(this.clsDonnee, LG_CODELANGUE, "MSB0255", "01");
                V_objCommissioncinetpay.SL_CODEMESSAGE = V_lst[0].SL_CODEMESSAGE;
                V_objCommissioncinetpay.SL_RESULTAT = V_lst[0].SL_RESULTAT;
                V_objCommissioncinetpay.SL_MESSAGE = "Les deux montants ne doivent pas être supérieur à zéro !!!";
                V_lstCommissioncinetpay.Add(V_objCommissioncinetpay);
                return V_lstCommissioncinetpay[0];
            }

            // Only "01" and "02" pass. A null or any other value, for example "03", returns FALSE
            // with code "00" and fixed text, with no lookup and no transaction.
            if (TYPEOPERATION != "01" && TYPEOPERATION != "02")
            {
                V_objCommissioncinetpay.SL_RESULTAT = "FALSE";
                V_objCommissioncinetpay.SL_MESSAGE = "Le type opération n'est pas correct !!!";
                V_objCommissioncinetpay.SL_CODEMESSAGE = "00";
                V_lstCommissioncinetpay.Add(V_objCommissioncinetpay);
                return V_lstCommissioncinetpay[0];
            }


            // The transaction is opened only here, after every check has passed, so none of the
            // early returns above has a transaction to close.
            try
            {
                this.clsDonnee.pvgDemarrerTransaction();
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                // The BLL result replaces the local list entirely, so element 0 of whatever it
                // returns decides both the commit flag in finally and the return value.
                V_lstCommissioncinetpay = clsTontinewebWSBLL.pvgCommissioncinetpay(this.clsDonnee, MONTANT, MONTANTMF, CODESERVICE, TYPEOPERATION, LG_CODELANGUE);

            }
            catch (System.Data.SqlClient.SqlException e)
            {
                // When the BLL call throws, the assignment above never happens, so the list is
                // still the empty one created at the start and this object becomes element 0.
                V_objCommissioncinetpay.SL_CODEMESSAGE = "00";
                V_objCommissioncinetpay.SL_RESULTAT = "FALSE";
                V_objCommissioncinetpay.SL_MESSAGE = e.Message;
                V_lstCommissioncinetpay.Add(V_objCommissioncinetpay);
            }
            catch (System.Exception e)
            {

                // Any other exception is handled the same way: code "00", FALSE and the exception
                // text.
                V_objCommissioncinetpay.SL_CODEMESSAGE = "00";
                V_objCommissioncinetpay.SL_RESULTAT = "FALSE";
                V_objCommissioncinetpay.SL_MESSAGE = e.Message;
                V_lstCommissioncinetpay.Add(V_objCommissioncinetpay);
            }
            finally
            {
                // Element 0 is FALSE when the BLL reported a failure or a catch block ran. In that
                // case SetValue(false) is called first, and pvgTerminerTransaction then receives
                // the negation of OR_BOOLEEN.
                if (V_lstCommissioncinetpay[0].SL_RESULTAT == "FALSE") { clsObjetRetour.SetValue(false); }
                this.clsDonnee.pvgTerminerTransaction(!clsObjetRetour.OR_BOOLEEN);
            }

            // The caller gets only the first result, even if the BLL returned more than one.
            return V_lstCommissioncinetpay[0];

        }


        /// <summary>
        /// Returns the fee result for a carnet type code and operation type. It follows the same
        /// sequence as pvgCommissioncinetpay: configuration, checks, transaction, then the first
        /// result.
        /// </summary>
        public clsCommissioncinetpay pvgFraisTontine(string TC_CODECARTETYPECARNET, string TYPEOPERATION, string LG_CODELANGUE)
        {
            // Carries the failure flag read in the finally block, as in the commission method.
            clsObjetRetour clsObjetRetour = new clsObjetRetour();
            clsObjetEnvoi clsObjetEnvoi = new clsObjetEnvoi();
            // The configuration values are copied onto clsDonnee before any lookup can use them.
            clsObjetEnvoi.OE_D = System.Configuration.ConfigurationManager.AppSettings["OE_D"];
            clsObjetEnvoi.OE_X = System.Configuration.ConfigurationManager.AppSettings["OE_X"];
            clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;// Cle de cryptage
            clsDonnee.vogUtilisateur = clsObjetEnvoi.OE_X;//Utilisateur

            List<clsCommissioncinetpay> V_lstCommissioncinetpay = new List<clsCommissioncinetpay>();
            clsCommissioncinetpay V_objCommissioncinetpay = new clsCommissioncinetpay();
            List<clsMiccomptewebResultat> V_lst = new List<clsMiccomptewebResultat>();

            // An empty language gets the lookup's code, result and message for MSB0255 unchanged.
            if (string.IsNullOrEmpty(LG_CODELANGUE))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                V_lst = clsTontinewebWSBLL.pvgMobileSystemeException(this.clsDonnee, LG_CODELANGUE, "MSB0255", "01");
                V_objCommissioncinetpay.SL_CODEMESSAGE = V_lst[0].SL_CODEMESSAGE;
                V_objCommissioncinetpay.SL_RESULTAT = V_lst[0].SL_RESULTAT;
                V_objCommissioncinetpay.SL_MESSAGE = V_lst[0].SL_MESSAGE;
                V_lstCommissioncinetpay.Add(V_objCommissioncinetpay);
                return V_lstCommissioncinetpay[0];
            }

            // The code and result come from the lookup, and the message is replaced with fixed
            // text about the missing carnet type code.
            if (string.IsNullOrEmpty(TC_CODECARTETYPECARNET))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                V_lst = clsTontinewebWSBLL.pvgMobileSystemeException(this.clsDonnee, LG_CODELANGUE, "MSB0255", "01");
                V_objCommissioncinetpay.SL_CODEMESSAGE = V_lst[0].SL_CODEMESSAGE;
                V_objCommissioncinetpay.SL_RESULTAT = V_lst[0].SL_RESULTAT;
                V_objCommissioncinetpay.SL_MESSAGE = "Le code type carnet doit être renseigné !!!";
                V_lstCommissioncinetpay.Add(V_objCommissioncinetpay);
                return V_lstCommissioncinetpay[0];
            }

            // Only "01" and "02" are accepted. Any other value, null included, fails here without
            // a lookup or a transaction.
            if (TYPEOPERATION != "01" && TYPEOPERATION != "02")
            {
                V_objCommissioncinetpay.SL_RESULTAT = "FALSE";
                V_objCommissioncinetpay.SL_MESSAGE = "Le type opération n'est pas correct !!!";
                V_objCommissioncinetpay.SL_CODEMESSAGE = "00";
                V_lstCommissioncinetpay.Add(V_objCommissioncinetpay);
                return V_lstCommissioncinetpay[0];
            }


            try
            {
                // The transaction starts only once the three checks above have passed.
                this.clsDonnee.pvgDemarrerTransaction();
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                // The returned list replaces the local one, and its first element decides the
                // commit flag and the response.
                V_lstCommissioncinetpay = clsTontinewebWSBLL.pvgFraisTontine(this.clsDonnee, TC_CODECARTETYPECARNET, TYPEOPERATION, LG_CODELANGUE);

            }
            catch (System.Data.SqlClient.SqlException e)
            {
                // On a SQL error the list is still the empty initial one, so this failure object
                // becomes element 0 for the finally block.
                V_objCommissioncinetpay.SL_CODEMESSAGE = "00";
                V_objCommissioncinetpay.SL_RESULTAT = "FALSE";
                V_objCommissioncinetpay.SL_MESSAGE = e.Message;
                V_lstCommissioncinetpay.Add(V_objCommissioncinetpay);
            }
            catch (System.Exception e)
            {

                // Other exceptions produce the same failure shape, with code "00" and the
                // exception text.
                V_objCommissioncinetpay.SL_CODEMESSAGE = "00";
                V_objCommissioncinetpay.SL_RESULTAT = "FALSE";
                V_objCommissioncinetpay.SL_MESSAGE = e.Message;
                V_lstCommissioncinetpay.Add(V_objCommissioncinetpay);
            }
            finally
            {
                // A FALSE result at index 0 sets the failure flag before the transaction is ended
                // with the negated OR_BOOLEEN value.
                if (V_lstCommissioncinetpay[0].SL_RESULTAT == "FALSE") { clsObjetRetour.SetValue(false); }
                this.clsDonnee.pvgTerminerTransaction(!clsObjetRetour.OR_BOOLEEN);
            }

            // Only the first element of the BLL list is returned.
            return V_lstCommissioncinetpay[0];
        }

        /// <summary>
        /// Validates a mapping request between a client account or card and a mobile number, then
        /// checks the session and licence inside a transaction before calling the BLL. Unlike the
        /// two methods above, it returns the whole list.
        /// </summary>
        public List<clsNumeroMobileMappe> pvgCompteMobileMappe(string LG_CODELANGUE, string AG_CODEAGENCE, string CO_CODECOMPTE, string CL_IDCLIENT, string CT_CODECARTE, string SO_TELEPHONE, string TYPEOPERATION, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string OS_MACADRESSE)
        {
            // Holds the failure flag used by the finally block to choose the argument of
            // pvgTerminerTransaction.
            clsObjetRetour clsObjetRetour = new clsObjetRetour();
            clsObjetEnvoi clsObjetEnvoi = new clsObjetEnvoi();
            clsObjetEnvoi.OE_D = System.Configuration.ConfigurationManager.AppSettings["OE_D"];
            clsObjetEnvoi.OE_X = System.Configuration.ConfigurationManager.AppSettings["OE_X"];
            clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;// Cle de cryptage
            clsDonnee.vogUtilisateur = clsObjetEnvoi.OE_X;//Utilisateur

            // Every early return adds exactly one object to this list, so callers always receive
            // at least one element on those paths.
            List<clsNumeroMobileMappe> V_lstreponse = new List<clsNumeroMobileMappe>();
            clsNumeroMobileMappe V_objclsNumeroMobileMappe = new clsNumeroMobileMappe();
            List<clsMiccomptewebResultat> V_lst = new List<clsMiccomptewebResultat>();


            // Null card and phone values become empty strings and are passed on that way to the
            // BLL. The IsNullOrEmpty checks below still treat them as missing.
            if (string.IsNullOrEmpty(CT_CODECARTE)) CT_CODECARTE = "";
            if (string.IsNullOrEmpty(SO_TELEPHONE)) SO_TELEPHONE = "";

            // The APK version is checked before the language, so a request missing both is
            // answered with the lookup for code MSB0001.
            if (string.IsNullOrEmpty(SL_VERSIONAPK))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                V_lst = clsTontinewebWSBLL.pvgMobileSystemeException(this.clsDonnee, LG_CODELANGUE, "MSB0001", "01");
                V_objclsNumeroMobileMappe.SL_CODEMESSAGE = V_lst[0].SL_CODEMESSAGE;
                V_objclsNumeroMobileMappe.SL_RESULTAT = V_lst[0].SL_RESULTAT;
                V_objclsNumeroMobileMappe.SL_MESSAGE = V_lst[0].SL_MESSAGE;
                V_lstreponse.Add(V_objclsNumeroMobileMappe);
                return V_lstreponse;
            }

            if (string.IsNullOrEmpty(LG_CODELANGUE))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                V_lst = clsTontinewebWSBLL.pvgMobileSystemeException(this.clsDonnee, LG_CODELANGUE, "MSB0255", "01");
                V_objclsNumeroMobileMappe.SL_CODEMESSAGE = V_lst[0].SL_CODEMESSAGE;
                V_objclsNumeroMobileMappe.SL_RESULTAT = V_lst[0].SL_RESULTAT;
                V_objclsNumeroMobileMappe.SL_MESSAGE = V_lst[0].SL_MESSAGE;
                V_lstreponse.Add(V_objclsNumeroMobileMappe);
                return V_lstreponse;
            }


            // A missing MAC address is rejected here, before the licence check below that needs
            // it.
            if (string.IsNullOrEmpty(OS_MACADRESSE))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                V_lst = clsTontinewebWSBLL.pvgMobileSystemeException(this.clsDonnee, LG_CODELANGUE, "MSB0241", "01");
                V_objclsNumeroMobileMappe.SL_CODEMESSAGE = V_lst[0].SL_CODEMESSAGE;
                V_objclsNumeroMobileMappe.SL_RESULTAT = V_lst[0].SL_RESULTAT;
                V_objclsNumeroMobileMappe.SL_MESSAGE = V_lst[0].SL_MESSAGE;
                V_lstreponse.Add(V_objclsNumeroMobileMappe);
                return V_lstreponse;
            }

            // The code and result come from lookup MSB0074, and the message is replaced with fixed
            // text about the required agency.
            if (string.IsNullOrEmpty(AG_CODEAGENCE))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                V_lst = clsTontinewebWSBLL.pvgMobileSystemeException(this.clsDonnee, LG_CODELANGUE, "MSB0074", "01");
                V_objclsNumeroMobileMappe.SL_CODEMESSAGE = V_lst[0].SL_CODEMESSAGE;
                V_objclsNumeroMobileMappe.SL_RESULTAT = V_lst[0].SL_RESULTAT;
                V_objclsNumeroMobileMappe.SL_MESSAGE = "L'agence est obligatoire !!!";
                V_lstreponse.Add(V_objclsNumeroMobileMappe);
                return V_lstreponse;
            }

            // The client id check uses lookup MSB0010 with its own fixed message.
            if (string.IsNullOrEmpty(CL_IDCLIENT))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                V_lst = clsTontinewebWSBLL.pvgMobileSystemeException(this.clsDonnee, LG_CODELANGUE, "MSB0010", "01");
                V_objclsNumeroMobileMappe.SL_CODEMESSAGE = V_lst[0].SL_CODEMESSAGE;
                V_objclsNumeroMobileMappe.SL_RESULTAT = V_lst[0].SL_RESULTAT;
                V_objclsNumeroMobileMappe.SL_MESSAGE = "Le code du client est obligatoire !!!";
                V_lstreponse.Add(V_objclsNumeroMobileMappe);
                return V_lstreponse;
            }

            // The card is required unless the type is "05" or "06". For example, "05" with no card
            // continues, while "01" with no card stops here. This check runs before the type-list
            // check, so an unknown type with no card gets this card message.
            if (string.IsNullOrEmpty(CT_CODECARTE) && TYPEOPERATION != "05" && TYPEOPERATION != "06")
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                V_lst = clsTontinewebWSBLL.pvgMobileSystemeException(this.clsDonnee, LG_CODELANGUE, "MSB0010", "01");
                V_objclsNumeroMobileMappe.SL_CODEMESSAGE = V_lst[0].SL_CODEMESSAGE;
                V_objclsNumeroMobileMappe.SL_RESULTAT = V_lst[0].SL_RESULTAT;
                V_objclsNumeroMobileMappe.SL_MESSAGE = "Le code de la carte est obligatoire !!!";
                V_lstreponse.Add(V_objclsNumeroMobileMappe);
                return V_lstreponse;
            }

            // The phone number is required only for type "06". Other types may leave it empty.
            if (string.IsNullOrEmpty(SO_TELEPHONE) && TYPEOPERATION == "06")
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                V_lst = clsTontinewebWSBLL.pvgMobileSystemeException(this.clsDonnee, LG_CODELANGUE, "MSB0010", "01");
                V_objclsNumeroMobileMappe.SL_CODEMESSAGE = V_lst[0].SL_CODEMESSAGE;
                V_objclsNumeroMobileMappe.SL_RESULTAT = V_lst[0].SL_RESULTAT;
                V_objclsNumeroMobileMappe.SL_MESSAGE = "Le numéro de téléphone est obligatoire !!!";
                V_lstreponse.Add(V_objclsNumeroMobileMappe);
                return V_lstreponse;
            }



            // Six type values, "01" through "06", are accepted. Anything else returns FALSE with
            // code "00" and no lookup.
            if (TYPEOPERATION != "01" && TYPEOPERATION != "02" && TYPEOPERATION != "03" && TYPEOPERATION != "04" && TYPEOPERATION != "05" && TYPEOPERATION != "06")
            {
                V_objclsNumeroMobileMappe.SL_RESULTAT = "FALSE";
                V_objclsNumeroMobileMappe.SL_MESSAGE = "Le type opération n'est pas correct !!!";
                V_objclsNumeroMobileMappe.SL_CODEMESSAGE = "00";
                V_lstreponse.Add(V_objclsNumeroMobileMappe);
                return V_lstreponse;
            }

            // An account code is required only for type "01".
            if (string.IsNullOrEmpty(CO_CODECOMPTE) && TYPEOPERATION == "01")
            {
                V_objclsNumeroMobileMappe.SL_RESULTAT = "FALSE";
                V_objclsNumeroMobileMappe.SL_MESSAGE = "Le compte est obligatoire !!!";
                V_objclsNumeroMobileMappe.SL_CODEMESSAGE = "00";
                V_lstreponse.Add(V_objclsNumeroMobileMappe);
                return V_lstreponse;
            }

            // The login, password and session key are checked in that order. Each uses its own
            // message code and keeps the lookup's message.
            if (string.IsNullOrEmpty(SL_LOGIN))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                V_lst = clsTontinewebWSBLL.pvgMobileSystemeException(this.clsDonnee, LG_CODELANGUE, "MSB0003", "01");
                V_objclsNumeroMobileMappe.SL_CODEMESSAGE = V_lst[0].SL_CODEMESSAGE;
                V_objclsNumeroMobileMappe.SL_RESULTAT = V_lst[0].SL_RESULTAT;
                V_objclsNumeroMobileMappe.SL_MESSAGE = V_lst[0].SL_MESSAGE;
                V_lstreponse.Add(V_objclsNumeroMobileMappe);
                return V_lstreponse;

            }

            if (string.IsNullOrEmpty(SL_MOTDEPASSE))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                V_lst = clsTontinewebWSBLL.pvgMobileSystemeException(this.clsDonnee, LG_CODELANGUE, "MSB0004", "01");
                V_objclsNumeroMobileMappe.SL_CODEMESSAGE = V_lst[0].SL_CODEMESSAGE;
                V_objclsNumeroMobileMappe.SL_RESULTAT = V_lst[0].SL_RESULTAT;
                V_objclsNumeroMobileMappe.SL_MESSAGE = V_lst[0].SL_MESSAGE;
                V_lstreponse.Add(V_objclsNumeroMobileMappe);
                return V_lstreponse;
            }

            if (string.IsNullOrEmpty(SL_CLESESSION))
            {
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                V_lst = clsTontinewebWSBLL.pvgMobileSystemeException(this.clsDonnee, LG_CODELANGUE, "MSB0005", "01");
                V_objclsNumeroMobileMappe.SL_CODEMESSAGE = V_lst[0].SL_CODEMESSAGE;
                V_objclsNumeroMobileMappe.SL_RESULTAT = V_lst[0].SL_RESULTAT;
                V_objclsNumeroMobileMappe.SL_MESSAGE = V_lst[0].SL_MESSAGE;
                V_lstreponse.Add(V_objclsNumeroMobileMappe);
                return V_lstreponse;
            }



            try
            {
                // The transaction starts before the session and licence checks, so those
                // validations run inside it too.
                this.clsDonnee.pvgDemarrerTransaction();
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();

                //Validation de la cle de session
                V_lst = clsTontinewebWSBLL.pvgValidationdelaCledeSession(this.clsDonnee, LG_CODELANGUE, SL_LOGIN, SL_MOTDEPASSE, SL_CLESESSION, SL_VERSIONAPK, "01");
                // Returning here still runs the finally block. Element 0 is the FALSE object just
                // added, so the failure flag is set before the transaction is ended.
                if (V_lst[0].SL_RESULTAT == "FALSE")
                {
                    V_objclsNumeroMobileMappe.SL_CODEMESSAGE = V_lst[0].SL_CODEMESSAGE;
                    V_objclsNumeroMobileMappe.SL_RESULTAT = V_lst[0].SL_RESULTAT;
                    V_objclsNumeroMobileMappe.SL_MESSAGE = V_lst[0].SL_MESSAGE;
                    V_lstreponse.Add(V_objclsNumeroMobileMappe);
                    return V_lstreponse;
                }

                //Validation licence
                V_lst = clsTontinewebWSBLL.pvgValidationdelaLicence(this.clsDonnee, LG_CODELANGUE, OS_MACADRESSE, "01");
                // The licence is validated with the MAC address, and it is reached only after the
                // session key has been accepted.
                if (V_lst[0].SL_RESULTAT == "FALSE")
                {
                    V_objclsNumeroMobileMappe.SL_CODEMESSAGE = V_lst[0].SL_CODEMESSAGE;
                    V_objclsNumeroMobileMappe.SL_RESULTAT = V_lst[0].SL_RESULTAT;
                    V_objclsNumeroMobileMappe.SL_MESSAGE = V_lst[0].SL_MESSAGE;
                    V_lstreponse.Add(V_objclsNumeroMobileMappe);
                    return V_lstreponse;
                }


                // The BLL list replaces the local list and is returned in full. Its first element
                // decides the transaction flag.
                V_lstreponse = clsTontinewebWSBLL.pvgCompteMobileMappe(this.clsDonnee, LG_CODELANGUE, AG_CODEAGENCE, CO_CODECOMPTE, CL_IDCLIENT, CT_CODECARTE, SO_TELEPHONE, TYPEOPERATION);

            }
            catch (System.Data.SqlClient.SqlException e)
            {
                // This handler and the next one set only the result and message. SL_CODEMESSAGE
                // keeps whatever value the new object has, unlike the catch blocks of the other
                // two methods.
                V_objclsNumeroMobileMappe.SL_RESULTAT = "FALSE";
                V_objclsNumeroMobileMappe.SL_MESSAGE = e.Message;
                V_lstreponse.Add(V_objclsNumeroMobileMappe);
            }
            catch (System.Exception e)
            {

                V_objclsNumeroMobileMappe.SL_RESULTAT = "FALSE";
                V_objclsNumeroMobileMappe.SL_MESSAGE = e.Message;
                V_lstreponse.Add(V_objclsNumeroMobileMappe);
            }

            finally
            {
                // A FALSE result at index 0 is reached from a failed session or licence check, a
                // BLL failure or a catch block, and in each case SetValue(false) runs before the
                // transaction is ended.
                if (V_lstreponse[0].SL_RESULTAT == "FALSE") { clsObjetRetour.SetValue(false); }
                this.clsDonnee.pvgTerminerTransaction(!clsObjetRetour.OR_BOOLEEN);
            }
            // The full list is returned, including any extra elements the BLL provided.
            return V_lstreponse;

        }
    }
}
