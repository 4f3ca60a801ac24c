/*
 * Declares the WCF service contract that the mobile application calls: client checks and logins,
 * reference lists for its combo boxes, passwords and validation tokens, savers with their photos,
 * cards and portfolios, deposits, transfers and subscriptions, CinetPay calls, and statements and
 * reports. Every operation is a POST. Its request body is wrapped, so it is one JSON object keyed
 * by the parameter names. The JSON response is the returned object or array itself, without a
 * wrapper. No operation sets a UriTemplate, so each one is reached at the service address followed
 * by its method name. Most operations repeat the same session keys (login, password, session key,
 * APK version, language code and OS_MACADRESSE), so a client resends them with every request, and
 * renaming any parameter changes the key that clients must send.
 */
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using TontineMobile.BOJ;

namespace TontineMobile.WCF
{
    /// <summary>
    /// Contrat du service appele par l'application mobile (POST JSON, parametres nommes)
    /// </summary>
    [ServiceContract]
    public interface ITontinewebClasse
    {
        #region Client, connexion, deconnexion
        /// <summary>
        /// Client check. The body carries the agency, client and operator codes and the caller's
        /// login, with the password under SL_MOTPASSE. The answer is one clsClient object, not an
        /// array.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        clsClient pvgVerificationClient(string DATEJOURNEE, string AG_CODEAGENCE, string CL_CODECLIENT, string OP_CODEOPERATEUR, string LG_CODELANGUE, string SL_LOGIN, string SL_MOTPASSE, string TYPEOPERATEUR, string OS_MACADRESSE);

        /// <summary>
        /// Login takes no DATEJOURNEE and no session key, and spells the password key SL_MOTPASSE.
        /// Wrapped parameters bind by exact key name, so a client that sends SL_MOTDEPASSE here
        /// does not fill SL_MOTPASSE.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        clsMiccomptewebUserLogin pvgUserLogin(string SL_LOGIN, string SL_MOTPASSE, string SL_VERSIONAPK, string TYPEOPERATEUR, string LG_CODELANGUE, string OS_MACADRESSE);

        /// <summary>
        /// Logout mirrors pvgUserLogin and returns the same clsMiccomptewebUserLogin shape. It
        /// takes DATEJOURNEE where login takes SL_VERSIONAPK; the remaining keys are the same.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        clsMiccomptewebUserLogin pvgUserLoginDeconnection(string DATEJOURNEE, string SL_LOGIN, string SL_MOTPASSE, string TYPEOPERATEUR, string LG_CODELANGUE, string OS_MACADRESSE);
        #endregion

        #region Listes
        /// <summary>
        /// First of the combo-box lists. It takes only the seven shared session parameters and
        /// answers a bare JSON array of clsPieceidentite.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<clsPieceidentite> pvgChargerDansDataSetPourComboPieceidentite(string DATEJOURNEE, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string LG_CODELANGUE, string OS_MACADRESSE);

        /// <summary>
        /// Same seven-parameter shape, returning clsTontinemise items. Later operations take
        /// MI_VALEUR (client and card creation) and MI_CODEMISE (mobile deposit, invoice detail) as
        /// plain strings.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<clsTontinemise> pvgChargerDansDataSetPourComboMise(string DATEJOURNEE, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string LG_CODELANGUE, string OS_MACADRESSE);

        /// <summary>
        /// Activities. Like the other combo lists it answers a bare JSON array, since only the
        /// request is wrapped.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<clsActivite> pvgChargerDansDataSetPourComboActivite(string DATEJOURNEE, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string LG_CODELANGUE, string OS_MACADRESSE);

        /// <summary>
        /// Communes take one filter beyond the session keys, VL_CODEVILLE. The city list is itself
        /// filtered by PY_CODEPAYS, and pvgCreationClientTontine takes a CO_CODECOMMUNE key.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<clsCommune> pvgChargerDansDataSetPourComboCommune(string DATEJOURNEE, string VL_CODEVILLE, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string LG_CODELANGUE, string OS_MACADRESSE);
        #endregion

        #region Mots de passe, telephones des operateurs, SMS, jetons
        /// <summary>
        /// Forgotten password. No login or session key is sent, only CL_CONTACT, the client code
        /// and TYPEOPERATION. The reply type clsMiccomptewebmotpasseoublie is shared with
        /// pvgSMSTraitement and pvgCreationClientTontine.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        clsMiccomptewebmotpasseoublie pvgUserForgotPassword(string DATEJOURNEE, string CL_CONTACT, string CL_CODECLIENT, string SL_VERSIONAPK, string LG_CODELANGUE, string OS_MACADRESSE, string TYPEOPERATION);

        /// <summary>
        /// Password change carries two credential pairs: the old and new values under
        /// SL_LOGINOLD/SL_MOTPASSEOLD and SL_LOGINNEW/SL_MOTPASSENEW, plus the session SL_LOGIN
        /// with SL_MOTDEPASSE. Swapping the OLD keys with the session keys sends each value to the
        /// wrong parameter. The reply holds SL_LOGIN and the SL_CODEMESSAGE, SL_RESULTAT and
        /// SL_MESSAGE status fields.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        clsMiccomptewebUserNewPassword pvgUserUpdatePassword(string DATEJOURNEE, string SL_MOTPASSEOLD, string SL_LOGINOLD, string SL_MOTPASSENEW, string SL_LOGINNEW, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string LG_CODELANGUE, string TYPEOPERATEUR, string OS_MACADRESSE);

        /// <summary>
        /// Sets a new password from a validation code; the contract takes no old password.
        /// RP_CODEVALIDATION, RP_DATE and RP_HEURE travel as strings, so the server gets the date
        /// and time as whatever text the client writes. The reply has the same status fields as
        /// pvgUserUpdatePassword.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        clsMiccomptewebUserNewPassword pvgUserNewPassword(string DATEJOURNEE, string SL_MOTPASSE, string RP_CODEVALIDATION, string RP_DATE, string RP_HEURE, string SL_VERSIONAPK, string LG_CODELANGUE, string OS_MACADRESSE, string TYPEOPERATION);

        /// <summary>
        /// Operator telephone operation, with OS_CODEVALIDATION alongside OS_MACADRESSE. It returns
        /// one clsTelephoneoperateur.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        clsTelephoneoperateur pvgTelephoneoperateur(string DATEJOURNEE, string AG_CODEAGENCE, string OS_MACADRESSE, string OS_CODEVALIDATION, string TYPEOPERATION, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string LG_CODELANGUE);

        /// <summary>
        /// Account-creation variant of pvgTelephoneoperateur. It adds OS_TELEPHONE and
        /// OP_CODEOPERATEUR to the same keys and returns the same clsTelephoneoperateur shape.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        clsTelephoneoperateur pvgTelephoneoperateurCreationcpte(string DATEJOURNEE, string AG_CODEAGENCE, string OS_MACADRESSE, string OS_CODEVALIDATION, string OS_TELEPHONE, string OP_CODEOPERATEUR, string TYPEOPERATION, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string LG_CODELANGUE);

        /// <summary>
        /// SMS processing for an operation typed by TE_CODESMSTYPEOPERATION. The amount
        /// MONTANTOPERATION, label, reference, SM_TELEPHONE and third-party identity (PI_CODEPIECE,
        /// PI_NUMPIECE, MC_NOMTIERS) all arrive as strings. There are two operator keys,
        /// OP_CODEOPERATEUR and OP_CODEOPERATEURGUICHET, and a swap between them binds without
        /// error.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        clsMiccomptewebmotpasseoublie pvgSMSTraitement(string DATEJOURNEE, string AG_CODEAGENCE, string TE_CODESMSTYPEOPERATION, string CL_CODECLIENT, string MONTANTOPERATION, string MC_LIBELLE, string MC_REFERENCEPIECE, string SM_TELEPHONE, string PI_CODEPIECE, string PI_NUMPIECE, string MC_NOMTIERS, string OP_CODEOPERATEUR, string OP_CODEOPERATEURGUICHET, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string LG_CODELANGUE, string OS_MACADRESSE);

        /// <summary>
        /// Token request for a saver EJ_IDEPARGNANTJOURNALIER and an operation type
        /// TK_CODETYPEOPERATION; a TK_TOKEN key is also sent. The clsHttoken reply holds agency,
        /// saver, operation type and TK_TOKEN with the SL_CODEMESSAGE, SL_RESULTAT and SL_MESSAGE
        /// status fields. The subscription and invoice-detail operations take a TK_TOKEN key of the
        /// same name.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        clsHttoken pvgDemandeToken(string LG_CODELANGUE, string AG_CODEAGENCE, string TK_TOKEN, string TK_CODETYPEOPERATION, string EJ_IDEPARGNANTJOURNALIER, string TYPEOPERATION, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string OS_MACADRESSE);
        #endregion

        #region Listes de reference
        /// <summary>
        /// Commercials, narrowed by TYPEOPERATION and CM_IDCOMMERCIAL. CM_IDCOMMERCIAL is also a
        /// key of client creation, card creation, card selection and portfolio operations.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<clsMiccommercial> pvgChargerDansDataSetPourComboCommercial(string DATEJOURNEE, string TYPEOPERATION, string CM_IDCOMMERCIAL, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string LG_CODELANGUE, string OS_MACADRESSE);

        /// <summary>
        /// Marital situations with the shared session parameters. Client creation takes a matching
        /// SM_CODESITUATIONMATRIMONIALE key.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<clsSituationmatrimoniale> pvgChargerDansDataSetPourComboSituationMatrimoniale(string DATEJOURNEE, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string LG_CODELANGUE, string OS_MACADRESSE);

        /// <summary>
        /// Returns clsTontineCarteTypecarnet entries, each a TC_CODECARTETYPECARNET code with its
        /// TC_LIBELLE label plus the SL_CODEMESSAGE, SL_RESULTAT and SL_MESSAGE fields on every
        /// row. The same key name is a parameter of pvgCreationCarteTontine and pvgFraisTontine.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<clsTontineCarteTypecarnet> pvgChargerDansDataSetPourComboTontineCarteTypeCarnet(string DATEJOURNEE, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string LG_CODELANGUE, string OS_MACADRESSE);

        /// <summary>
        /// Countries. pvgChargerDansDataSetPourComboVille and pvgSouscriptionMobileBanking take a
        /// PY_CODEPAYS key, and client creation takes PY_CODEPAYSNATIONALITE.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<clsPays> pvgChargerDansDataSetPourComboPays(string DATEJOURNEE, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string LG_CODELANGUE, string OS_MACADRESSE);

        /// <summary>
        /// Professions with the shared session parameters. Client creation takes PF_CODEPROFESSION.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<clsProfession> pvgChargerDansDataSetPourComboProfession(string DATEJOURNEE, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string LG_CODELANGUE, string OS_MACADRESSE);

        /// <summary>
        /// Periodicities. Card creation takes PE_CODEPERIODICITE together with a duration CT_DUREE
        /// sent as a string.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<clsPeriodicite> pvgChargerDansDataSetPourComboPeriodicite(string DATEJOURNEE, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string LG_CODELANGUE, string OS_MACADRESSE);

        /// <summary>
        /// The operation is spelled Formjuridique while its item type is clsFormejuridique. The
        /// method name forms the URI, so clients must call it exactly as spelled.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<clsFormejuridique> pvgChargerDansDataSetPourComboFormjuridique(string DATEJOURNEE, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string LG_CODELANGUE, string OS_MACADRESSE);

        /// <summary>
        /// Counters of an agency for one operator. Unlike the other combo lists, AG_CODEAGENCE
        /// leads the signature and OP_CODEOPERATEUR closes it, after the session keys.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<clsGuichet> pvgChargerDansDataSetPourComboGuichet(string AG_CODEAGENCE, string DATEJOURNEE, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string LG_CODELANGUE, string OS_MACADRESSE, string OP_CODEOPERATEUR);

        /// <summary>
        /// Sexes with the shared session parameters. pvgParametrelistevaleur takes an SX_CODESEXE
        /// key.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<clsSexe> pvgChargerDansDataSetPourComboSexe(string DATEJOURNEE, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string LG_CODELANGUE, string OS_MACADRESSE);

        /// <summary>
        /// Cards of one saver, selected by EJ_IDEPARGNANTJOURNALIER and TYPEOPERATION. Unlike most
        /// lists it takes no DATEJOURNEE.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<clsTontineCarte> pvgChargerDansDataSetPourComboCartes(string EJ_IDEPARGNANTJOURNALIER, string TYPEOPERATION, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string LG_CODELANGUE, string OS_MACADRESSE);

        /// <summary>
        /// Cities filtered by PY_CODEPAYS. The commune list is the next list down, filtered by
        /// VL_CODEVILLE.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<clsVille> pvgChargerDansDataSetPourComboVille(string DATEJOURNEE, string PY_CODEPAYS, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string LG_CODELANGUE, string OS_MACADRESSE);

        /// <summary>
        /// Points of sale of an agency. pvgChargerListOperateur and pvgListeDesClients take a
        /// PV_CODEPOINTVENTE key.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<clsMicpointvente> pvgChargerDansDataSetPourComboPointVente(string DATEJOURNEE, string AG_CODEAGENCE, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string LG_CODELANGUE, string OS_MACADRESSE);
        #endregion

        #region Comptabilite, caissiers, cartes, parametres
        /// <summary>
        /// Returns clsTypeschemacomptable rows for an object name OB_NOMOBJET and an operation type
        /// TO_CODETYPEOPERATION. Each row holds TS_CODETYPESCHEMACOMPTABLE, a TS_LIBELLE label and
        /// a TS_PREFIXECOMPTE account prefix. pvgTableLabelSchemacomptable takes a
        /// TS_CODETYPESCHEMACOMPTABLE key and returns a single clsSchemacomptable.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<clsTypeschemacomptable> pvgChargerDansDataSet3Operations(string DATEJOURNEE, string AG_CODEAGENCE, string OB_NOMOBJET, string TO_CODETYPEOPERATION, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string LG_CODELANGUE, string OS_MACADRESSE);

        /// <summary>
        /// Cashiers for a fund handover, filtered by OP_JOURNEEOUVERTE and OP_CODEOPERATEUR. The
        /// open-day value travels as a string like every other filter.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<clsOperateur> pvgChargerDansDataSetPourComboOP_CAISSIERPassationFond(string DATEJOURNEE, string AG_CODEAGENCE, string OP_JOURNEEOUVERTE, string OP_CODEOPERATEUR, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string LG_CODELANGUE, string OS_MACADRESSE);

        /// <summary>
        /// Accounting schemas for OB_NOMOBJET and a SC_SCHEMACOMPTABLECODE, returned as an array.
        /// pvgTableLabelSchemacomptable returns one clsSchemacomptable instead.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<clsSchemacomptable> pvgChargerDansDataSetSC_SCHEMACOMPTABLECODE(string DATEJOURNEE, string AG_CODEAGENCE, string OB_NOMOBJET, string SC_SCHEMACOMPTABLECODE, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string LG_CODELANGUE, string OS_MACADRESSE);

        /// <summary>
        /// Chart-of-accounts entries for an agency, filtered by PL_NUMCOMPTE.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<clsPlancomptable> pvgChargerDansDataSetPlancomptable(string DATEJOURNEE, string AG_CODEAGENCE, string PL_NUMCOMPTE, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string LG_CODELANGUE, string OS_MACADRESSE);

        /// <summary>
        /// Single-object counterpart of the schema lists. It returns one clsSchemacomptable for a
        /// TS_CODETYPESCHEMACOMPTABLE code, the field carried by the rows of
        /// pvgChargerDansDataSet3Operations.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        clsSchemacomptable pvgTableLabelSchemacomptable(string DATEJOURNEE, string AG_CODEAGENCE, string TS_CODETYPESCHEMACOMPTABLE, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string LG_CODELANGUE, string OS_MACADRESSE);

        /// <summary>
        /// Card or booklet selection by CL_CODECLIENT and CT_CODECARTE, also keyed by operator,
        /// commercial and TYPEOPERATION. pvgSelectCarteCarnetClient has the same thirteen
        /// parameters and return type, so in the contract the two differ only by name and URI.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<clsTontineCarte> pvgSelectCarteCarnet(string DATEJOURNEE, string AG_CODEAGENCE, string CL_CODECLIENT, string CT_CODECARTE, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string LG_CODELANGUE, string OS_MACADRESSE, string OP_CODEOPERATEUR, string CM_IDCOMMERCIAL, string TYPEOPERATION);

        /// <summary>
        /// Parameter-list values for an agency. Besides CODE and PL_CODEPARAMETRELISTE it takes
        /// SX_CODESEXE, plus VP_MONTANT, VP_TYPEPARAMETRE and VP_DETAIL as strings. It takes no
        /// DATEJOURNEE.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<clsMicparametrelistevaleurtontine> pvgParametrelistevaleur(string AG_CODEAGENCE, string CODE, string SX_CODESEXE, string PL_CODEPARAMETRELISTE, string VP_MONTANT, string VP_TYPEPARAMETRE, string VP_DETAIL, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string LG_CODELANGUE, string OS_MACADRESSE);

        /// <summary>
        /// Client twin of pvgSelectCarteCarnet, with the same parameters in the same order and the
        /// same clsTontineCarte array reply.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<clsTontineCarte> pvgSelectCarteCarnetClient(string DATEJOURNEE, string AG_CODEAGENCE, string CL_CODECLIENT, string CT_CODECARTE, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string LG_CODELANGUE, string OS_MACADRESSE, string OP_CODEOPERATEUR, string CM_IDCOMMERCIAL, string TYPEOPERATION);
        #endregion

        #region Epargnants, photos et signatures
        /// <summary>
        /// Creates a saver from thirty-two string keys: identity (name, first name, birth date and
        /// place, piece code, number and expiry), contacts, address, family data, commercial,
        /// MI_VALEUR and EJ_LONGITUDELATIITUDE, spelled exactly as here. Dates and EJ_NBENFANT
        /// arrive as text.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        clsMiccomptewebmotpasseoublie pvgCreationClientTontine(string DATEJOURNEE, string AG_CODEAGENCE, string OP_CODEOPERATEUR, string CO_CODECOMMUNE, string EJ_ADRESSEGEOGRAPHIQUE, string PY_CODEPAYSNATIONALITE, string SM_CODESITUATIONMATRIMONIALE, string PF_CODEPROFESSION, string PI_CODEPIECE, string EJ_BOITEPOSTALE, string EJ_NOMEPARGNANTJOURNALIER, string EJ_PRENOMEPARGNANTJOURNALIER, string EJ_DATENAISSANCE, string EJ_LIEUNAISSANCE, string EJ_TELEPHONE, string EJ_FAX, string EJ_EMAIL, string EJ_SITEWEB, string EJ_NUMPIECE, string EJ_DATEEXPIRATIONPIECE, string EJ_REGIMEMATRIMONIALE, string EJ_NBENFANT, string CM_IDCOMMERCIAL, string MI_VALEUR, string EJ_LONGITUDELATIITUDE, string TYPEOPERATION, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string LG_CODELANGUE, string OS_MACADRESSE);

        /// <summary>
        /// List form of client creation. The body is {"Objet":[...]} with one
        /// clsParametreClientdiffere per saver, and one clsMiccomptewebmotpasseoublie comes back
        /// for the whole list, not one per item.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        clsMiccomptewebmotpasseoublie pvgCreationClientTontineDiffere(List<clsParametreClientdiffere> Objet);

        /// <summary>
        /// Adds a saver's PHOTO and SIGNATURE as strings inside the JSON body, so the image data
        /// travels as text and the request grows with its size. The saver is named by AG_CODEAGENCE
        /// and EJ_IDEPARGNANTJOURNALIER.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        clsMiccomptewebUserLogin pvgAjouterPhotoEpargnant(string AG_CODEAGENCE, string EJ_IDEPARGNANTJOURNALIER, string PHOTO, string SIGNATURE, string OP_CODEOPERATEUR, string SL_LOGIN, string SL_MOTPASSE, string TYPEOPERATEUR, string LG_CODELANGUE, string OS_MACADRESSE);

        /// <summary>
        /// Takes a list of clsTontineEpargnantJournalierphoto under the key Objet. It returns a
        /// list of the separate clsTontineEpargnantJournalierphotoDTO type, so request and reply
        /// items have different shapes.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<clsTontineEpargnantJournalierphotoDTO> pvgPHOTOClientTontine(List<clsTontineEpargnantJournalierphoto> Objet);

        /// <summary>
        /// Same signature and types as pvgPHOTOClientTontine, at its own URI; only the operation
        /// name tells them apart in the contract.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<clsTontineEpargnantJournalierphotoDTO> pvgPHOTOClientTontineUnitaire(List<clsTontineEpargnantJournalierphoto> Objet);

        /// <summary>
        /// Same photo and signature fields as pvgAjouterPhotoEpargnant, but the contract takes no
        /// SL_LOGIN, SL_MOTPASSE or OS_MACADRESSE keys.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        clsMiccomptewebUserLogin pvgAjouterPhotoEpargnantMaintenance(string AG_CODEAGENCE, string EJ_IDEPARGNANTJOURNALIER, string PHOTO, string SIGNATURE, string OP_CODEOPERATEUR, string TYPEOPERATEUR, string LG_CODELANGUE);
        #endregion

        #region Cartes, portefeuilles des commerciaux
        /// <summary>
        /// Accounting entry for a card print. It takes CT_CODECARTE with DI_DATEIMPRESSION as a
        /// string date and answers with a clsMiccomptewebResultat, like the card operations that
        /// follow.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        clsMiccomptewebResultat pvgComptabilisationImpression(string DATEJOURNEE, string AG_CODEAGENCE, string CL_CODECLIENT, string CT_CODECARTE, string DI_DATEIMPRESSION, string OP_CODEOPERATEUR, string LG_CODELANGUE, string SL_LOGIN, string SL_MOTPASSE, string TYPEOPERATEUR, string OS_MACADRESSE);

        /// <summary>
        /// Card creation for a saver: TY_CODETYPECARTE, TC_CODECARTETYPECARNET, PE_CODEPERIODICITE,
        /// a duration CT_DUREE and a CT_IDCARTECARNET id, with the commercial and MI_VALEUR.
        /// LG_CODELANGUE leads this signature instead of trailing it.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        clsMiccomptewebResultat pvgCreationCarteTontine(string LG_CODELANGUE, string AG_CODEAGENCE, string OP_CODEOPERATEUR, string EJ_IDEPARGNANTJOURNALIER, string DATEJOURNEE, string CM_IDCOMMERCIAL, string MI_VALEUR, string TY_CODETYPECARTE, string CT_IDCARTECARNET, string CT_DUREE, string PE_CODEPERIODICITE, string TC_CODECARTETYPECARNET, string SL_LOGIN, string SL_MOTPASSE, string OS_MACADRESSE, string TYPEOPERATION);

        /// <summary>
        /// List form of card creation. The body is {"Objet":[...]} of clsParametreCartediffere
        /// items, with one clsMiccomptewebResultat for the whole list.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        clsMiccomptewebResultat pvgCreationCarteTontineDiffere(List<clsParametreCartediffere> Objet);

        /// <summary>
        /// Moves savers from CM_IDCOMMERCIALINITIAL to CM_IDCOMMERCIALFINAL.
        /// EJ_IDEPARGNANTJOURNALIER is the one string array parameter in the contract, sent as a
        /// JSON array such as ["a","b"], so several savers go in one call.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        clsMiccomptewebResultat pvgTransfertPortefeuilleClientTontine(string LG_CODELANGUE, string AG_CODEAGENCE, string CM_IDCOMMERCIALINITIAL, string CM_IDCOMMERCIALFINAL, string[] EJ_IDEPARGNANTJOURNALIER, string OP_CODEOPERATEUR, string DATEJOURNEE, string SL_LOGIN, string SL_MOTPASSE, string OS_MACADRESSE, string TYPEOPERATION);

        /// <summary>
        /// Activation or deactivation of one saver per call, named by EJ_IDEPARGNANTJOURNALIER. The
        /// contract has no on/off key besides TYPEOPERATION.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        clsMiccomptewebResultat pvgActivationDesactivationClientTontine(string LG_CODELANGUE, string AG_CODEAGENCE, string EJ_IDEPARGNANTJOURNALIER, string OP_CODEOPERATEUR, string DATEJOURNEE, string SL_LOGIN, string SL_MOTPASSE, string OS_MACADRESSE, string TYPEOPERATION);
        #endregion

        #region Versements, virements, souscriptions, commissions
        /// <summary>
        /// Deposit on a card. It carries the saver code, CT_CODECARTE, MONTANT as a string, sticker
        /// data (STICKER, ST_STICKERCODE1, ST_STICKERCODE2), third-party identity, SM_TELEPHONE and
        /// a SIGNATURE string. It takes both TYPEOPERATION and TYPEOPERATEUR. The
        /// clsResultatOperation1 reply is shared with the list and mobile deposit calls.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        clsResultatOperation1 pvgVersementTontine(string DATEJOURNEE, string AG_CODEAGENCE, string TE_CODESMSTYPEOPERATION, string EJ_CODEEPARGNANTJOURNALIER, string CT_CODECARTE, string STICKER, string ST_STICKERCODE1, string ST_STICKERCODE2, string MC_NOMTIERS, string PI_CODEPIECE, string MC_NUMPIECETIERS, string MONTANT, string SM_TELEPHONE, string OP_CODEOPERATEUR, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string SIGNATURE, string TYPEOPERATION, string TYPEOPERATEUR, string LG_CODELANGUE, string OS_MACADRESSE);

        /// <summary>
        /// List form of the deposit: clsParametreVersementdiffere items under the key Objet,
        /// answered by a single clsResultatOperation1.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        clsResultatOperation1 pvgVersementTontineDiffere(List<clsParametreVersementdiffere> Objet);

        /// <summary>
        /// Transfer on a tontine card. VR_NUMEROTRANSACTION, the account CO_CODECOMPTE and
        /// VR_MONTANTTRANSACTION are strings. The two slip numbers, VR_NUMEROBORDEREAUSIG and
        /// VR_NUMEROBORDEREAUTONTINE, are separate keys.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        clsMiccomptewebResultat pvgVirementTontine(string DATEJOURNEE, string AG_CODEAGENCE, string VR_NUMEROTRANSACTION, string CO_CODECOMPTE, string VR_MONTANTTRANSACTION, string EJ_CODEEPARGNANTJOURNALIER, string CT_CODECARTE, string VR_NUMEROBORDEREAUSIG, string VR_NUMEROBORDEREAUTONTINE, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string TYPEOPERATION, string LG_CODELANGUE, string OS_MACADRESSE);

        /// <summary>
        /// Operators of an agency by point of sale and by OP_NOMPRENOM.
        /// PV_CODEPOINTVENTEOBLIGATOIRE is a second key, separate from PV_CODEPOINTVENTE.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<clsOperateur> pvgChargerListOperateur(string DATEJOURNEE, string AG_CODEAGENCE, string PV_CODEPOINTVENTE, string OP_NOMPRENOM, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string TYPEOPERATION, string LG_CODELANGUE, string OS_MACADRESSE, string PV_CODEPOINTVENTEOBLIGATOIRE);

        /// <summary>
        /// Same keys as pvgVirementTontine, except that CO_CODECOMPTE gives way to VR_IDCOMPTESIG,
        /// VR_NUMCOMPTESIG and ID_CLIENTSIG. The reply is also a clsMiccomptewebResultat.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        clsMiccomptewebResultat pvgVirementDAV(string DATEJOURNEE, string AG_CODEAGENCE, string VR_NUMEROTRANSACTION, string VR_IDCOMPTESIG, string VR_NUMCOMPTESIG, string ID_CLIENTSIG, string VR_MONTANTTRANSACTION, string EJ_CODEEPARGNANTJOURNALIER, string CT_CODECARTE, string VR_NUMEROBORDEREAUSIG, string VR_NUMEROBORDEREAUTONTINE, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string TYPEOPERATION, string LG_CODELANGUE, string OS_MACADRESSE);

        /// <summary>
        /// Subscription of a saver carrying ID_CLIENTSIG, AG_CODEAGENCESIG, SO_CODESOUSCRIPTION and
        /// a TK_TOKEN, answered by a clsResultat.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        clsResultat pvgSouscriptionVirementDAV(string LG_CODELANGUE, string AG_CODEAGENCE, string EJ_IDEPARGNANTJOURNALIER, string ID_CLIENTSIG, string AG_CODEAGENCESIG, string SO_CODESOUSCRIPTION, string DATEJOURNEE, string TYPEOPERATION, string TK_TOKEN, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string OS_MACADRESSE);

        /// <summary>
        /// Tontine counterpart of the previous subscription. CL_IDCLIENT and CL_CODECLIENT replace
        /// ID_CLIENTSIG and AG_CODEAGENCESIG; the other keys, TK_TOKEN included, are the same.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        clsResultat pvgSouscriptionVirementTontine(string LG_CODELANGUE, string AG_CODEAGENCE, string EJ_IDEPARGNANTJOURNALIER, string CL_IDCLIENT, string CL_CODECLIENT, string SO_CODESOUSCRIPTION, string DATEJOURNEE, string TYPEOPERATION, string TK_TOKEN, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string OS_MACADRESSE);

        /// <summary>
        /// CinetPay commission for MONTANT and MONTANTMF under a CODESERVICE. The call takes no
        /// login, password or session key, and both amounts are strings.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        clsCommissioncinetpay pvgCommissioncinetpay(string MONTANT, string MONTANTMF, string CODESERVICE, string TYPEOPERATION, string LG_CODELANGUE);

        /// <summary>
        /// Fees for a card or booklet type keyed by TC_CODECARTETYPECARNET, as in the type list.
        /// The reply has the same clsCommissioncinetpay shape as the CinetPay commission.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        clsCommissioncinetpay pvgFraisTontine(string TC_CODECARTETYPECARNET, string TYPEOPERATION, string LG_CODELANGUE);

        /// <summary>
        /// Mobile numbers mapped to an account, searched by CO_CODECOMPTE, CL_IDCLIENT,
        /// CT_CODECARTE and SO_TELEPHONE. pvgListeCodeSigUtilise returns the same
        /// clsNumeroMobileMappe item type.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<clsNumeroMobileMappe> pvgCompteMobileMappe(string LG_CODELANGUE, string AG_CODEAGENCE, string CO_CODECOMPTE, string CL_IDCLIENT, string CT_CODECARTE, string SO_TELEPHONE, string TYPEOPERATION, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string OS_MACADRESSE);
        #endregion

        #region Images, souscriptions, acomptes, types d'operation
        /// <summary>
        /// Codes in use for a saver given by EJ_CODEEPARGNANTJOURNALIER. It reuses the
        /// clsNumeroMobileMappe item type of pvgCompteMobileMappe.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<clsNumeroMobileMappe> pvgListeCodeSigUtilise(string LG_CODELANGUE, string AG_CODEAGENCE, string EJ_CODEEPARGNANTJOURNALIER, string TYPEOPERATION, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string OS_MACADRESSE);

        /// <summary>
        /// Account list for CL_IDCLIENT and MB_IDTIERS, as an array of
        /// clsMiccomptewebUserAcompteList.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<clsMiccomptewebUserAcompteList> pvgUserAcompteList(string DATEJOURNEE, string CL_IDCLIENT, string MB_IDTIERS, string TYPEOPERATION, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string LG_CODELANGUE, string OS_MACADRESSE);

        /// <summary>
        /// Uploads a photo and a signature as strings, with their names NOMPHOTO and NOMSIGNATURE.
        /// pvgUploadSignature drops the photo pair, and pvgDownloadPhotoSignature takes a single
        /// NOMIMAGE.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        clsMiccomptewebUserLogin pvgUploadPhotoSignature(string DATEJOURNEE, string PHOTO, string SIGNATURE, string NOMPHOTO, string NOMSIGNATURE, string SL_LOGIN, string SL_MOTPASSE, string TYPEOPERATEUR, string LG_CODELANGUE, string OS_MACADRESSE);

        /// <summary>
        /// Signature-only upload: the keys of pvgUploadPhotoSignature minus PHOTO and NOMPHOTO.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        clsMiccomptewebUserLogin pvgUploadSignature(string DATEJOURNEE, string SIGNATURE, string NOMSIGNATURE, string SL_LOGIN, string SL_MOTPASSE, string TYPEOPERATEUR, string LG_CODELANGUE, string OS_MACADRESSE);

        /// <summary>
        /// Subscription details by agency and SO_TELEPHONE, with no credential keys. The capital C
        /// inside the operation name is part of its URI.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        clsInfoSouscriptionMobile pvgInfoSousCriptionMobile(string AG_CODEAGENCE, string SO_TELEPHONE, string LG_CODELANGUE, string TYPEOPERATION);

        /// <summary>
        /// Takes just a language code and DT_NUMEROTRANSACTION, and answers with the same
        /// clsInfoSouscriptionMobile shape as the subscription lookup. pvgCreationDetailFacture
        /// also takes a DT_NUMEROTRANSACTION key.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        clsInfoSouscriptionMobile pvgInfoAgenceOperation(string LG_CODELANGUE, string DT_NUMEROTRANSACTION);

        /// <summary>
        /// Operation types for an object name OB_NOMOBJET, returned as clsTypeoperation items.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<clsTypeoperation> pvgChargerDansDataSet1Billetage(string DATEJOURNEE, string AG_CODEAGENCE, string OB_NOMOBJET, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string LG_CODELANGUE, string OS_MACADRESSE);
        #endregion

        #region CinetPay, versements mobiles, banque mobile, factures, lot comptable, images
        /// <summary>
        /// Mixes one object parameter with strings. The body holds a clsObjetversement under the
        /// key clsObjetversement, next to DATEJOURNEE, the agency and the session keys, and the
        /// reply is a clsResultat.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        clsResultat pvgAjouterComptabilisation(clsObjetversement clsObjetversement, string DATEJOURNEE, string AG_CODEAGENCE, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string LG_CODELANGUE, string OS_MACADRESSE);

        /// <summary>
        /// Fetches an image by NOMIMAGE with no login or session key. The answer comes in a
        /// clsMiccomptewebUserLogin, the type the upload calls return.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        clsMiccomptewebUserLogin pvgDownloadPhotoSignature(string DATEJOURNEE, string NOMIMAGE, string TYPEOPERATION, string LG_CODELANGUE, string OS_MACADRESSE);

        /// <summary>
        /// CinetPay token request; the body is {"clsCinetpaytoken":{"Apikey":...,"Password":...}}.
        /// The reply is an array of clsCinetpay, each with code, message and a data object of type
        /// clsDataToken, the type that pvgAddContact and pvgAddTransfert take as clsDataTokens.
        /// This is a different operation from pvgDemandeToken, which returns a clsHttoken.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<clsCinetpay> pvgDemendetoken(clsCinetpaytoken clsCinetpaytoken);

        /// <summary>
        /// Adds CinetPay contacts. The body is {"listclsCinetpayContact":[{prefix, phone, name,
        /// surname, email}], "clsDataTokens":{"token":...}}, with the property names of both types
        /// as JSON keys. The reply is an array of clsDataContact.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<clsDataContact> pvgAddContact(List<clsCinetpayContact> listclsCinetpayContact, clsDataToken clsDataTokens);

        /// <summary>
        /// Sends CinetPay transfers. Each clsCinetpayMoneyContac holds prefix, phone, amount as a
        /// string, client_transaction_id and notify_url. The list key is ListclsCinetpayMoneyContac
        /// with a capital L, unlike listclsCinetpayContact above.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<clsDataTransferts> pvgAddTransfert(List<clsCinetpayMoneyContac> ListclsCinetpayMoneyContac, clsDataToken clsDataTokens);

        /// <summary>
        /// Mobile form of pvgVersementTontine. It adds MI_CODEMISE and drops TYPEOPERATEUR, keeping
        /// the other keys and the clsResultatOperation1 reply.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        clsResultatOperation1 pvgVersementTontineMobile(string DATEJOURNEE, string AG_CODEAGENCE, string TE_CODESMSTYPEOPERATION, string EJ_CODEEPARGNANTJOURNALIER, string CT_CODECARTE, string MI_CODEMISE, string STICKER, string ST_STICKERCODE1, string ST_STICKERCODE2, string MC_NOMTIERS, string PI_CODEPIECE, string MC_NUMPIECETIERS, string MONTANT, string SM_TELEPHONE, string OP_CODEOPERATEUR, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string SIGNATURE, string TYPEOPERATION, string LG_CODELANGUE, string OS_MACADRESSE);

        /// <summary>
        /// Mobile-banking subscription: PY_CODEPAYS, SO_TELEPHONE, SO_EMAIL and SO_LIEURESIDENCE,
        /// with SO_CODESOUSCRIPTION, TK_TOKEN and the saver id. The reply is a clsResultat like the
        /// other subscriptions.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        clsResultat pvgSouscriptionMobileBanking(string LG_CODELANGUE, string AG_CODEAGENCE, string SO_CODESOUSCRIPTION, string PY_CODEPAYS, string SO_TELEPHONE, string DATEJOURNEE, string SO_EMAIL, string SO_LIEURESIDENCE, string TYPEOPERATION, string TK_TOKEN, string EJ_IDEPARGNANTJOURNALIER, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string OS_MACADRESSE);

        /// <summary>
        /// Invoice detail in twenty-seven string keys. It has deposit-like keys (card, MI_CODEMISE,
        /// stickers, third party, MONTANT, SIGNATURE) plus NO_CODENATUREVIREMENT,
        /// TO_VALIDEROPERATIONENCOURS, DT_NUMEROTRANSACTION, TK_TOKEN and SO_CODESOUSCRIPTION.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        clsMiccomptewebResultat pvgCreationDetailFacture(string DATEJOURNEE, string AG_CODEAGENCE, string NO_CODENATUREVIREMENT, string EJ_CODEEPARGNANTJOURNALIER, string CT_CODECARTE, string MI_CODEMISE, string STICKER, string ST_STICKERCODE1, string ST_STICKERCODE2, string MC_NOMTIERS, string PI_CODEPIECE, string MC_NUMPIECETIERS, string MONTANT, string SM_TELEPHONE, string OP_CODEOPERATEUR, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string TYPEOPERATION, string SIGNATURE, string TO_VALIDEROPERATIONENCOURS, string DT_NUMEROTRANSACTION, string TK_TOKEN, string SO_CODESOUSCRIPTION, string LG_CODELANGUE, string OS_MACADRESSE);
        #endregion

        #region Releves, brouillard, recus, listes
        /// <summary>
        /// Client statement between MC_DATEPIECE1 and MC_DATEPIECE2, with a line count MC_NBRELIGNE
        /// and a card CT_IDCARTE. pvgUserTransaction has the same sixteen parameters and return
        /// type.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<clsTontinewebUserTransaction> pvgUserTransactionClient(string DATEJOURNEE, string AG_CODEAGENCE, string CL_CODECLIENT, string OP_CODEOPERATEUR, string CL_IDCLIENT, string MB_IDTIERS, string MC_DATEPIECE1, string MC_DATEPIECE2, string MC_NBRELIGNE, string CT_IDCARTE, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string LG_CODELANGUE, string OS_MACADRESSE);

        /// <summary>
        /// Day book of one operator for DATEJOURNEE, in the same clsTontinewebUserTransaction rows
        /// as the statements.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<clsTontinewebUserTransaction> pvgBrouillard(string DATEJOURNEE, string AG_CODEAGENCE, string OP_CODEOPERATEUR, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string LG_CODELANGUE, string OS_MACADRESSE);

        /// <summary>
        /// Reprint lookup keyed by MC_DATEPIECE, MC_NUMPIECE and CL_TELEPHONE, returning
        /// clsReedition rows.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<clsReedition> pvgReedition(string DATEJOURNEE, string AG_CODEAGENCE, string MC_DATEPIECE, string MC_NUMPIECE, string CL_TELEPHONE, string TYPEOPERATION, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string LG_CODELANGUE, string OS_MACADRESSE);

        /// <summary>
        /// Booklets of a client. OP_CODEOPERATEUR comes after the session keys.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<clsTontineCarnet> pvgCarnetsClient(string DATEJOURNEE, string AG_CODEAGENCE, string CL_CODECLIENT, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string LG_CODELANGUE, string OS_MACADRESSE, string OP_CODEOPERATEUR);

        /// <summary>
        /// Portfolio situation by client, card and commercial. It answers clsTontineCarte rows, the
        /// item type of the card lists and card selections.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<clsTontineCarte> pvgSituationportefeuilleclient(string DATEJOURNEE, string AG_CODEAGENCE, string CL_CODECLIENT, string CT_CODECARTE, string CM_IDCOMMERCIAL, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string LG_CODELANGUE, string OS_MACADRESSE, string OP_CODEOPERATEUR);

        /// <summary>
        /// Client list with code, phone and name filters, a range DATEJOURNEE1 to DATEJOURNEE2, a
        /// NOMBRELIGNE count and ET_TYPEETAT, all sent as strings beside DATEJOURNEE.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<clsListedesclients> pvgListeDesClients(string DATEJOURNEE, string AG_CODEAGENCE, string PV_CODEPOINTVENTE, string CL_CODECLIENT, string CL_TELEPHONE, string CL_NOMCLIENT, string CL_PRENOMCLIENT, string DATEJOURNEE1, string DATEJOURNEE2, string NOMBRELIGNE, string OP_CODEOPERATEUR, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string ET_TYPEETAT, string LG_CODELANGUE, string OS_MACADRESSE);

        /// <summary>
        /// Tontine transactions from DATEJOURNEE1 to DATEJOURNEE2 by client, phone and card, with
        /// ET_TYPEETAT. pvgListeDesVirementTontine returns the same clsTransactiontontine rows.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<clsTransactiontontine> pvgListeDesTransactionTontine(string DATEJOURNEE, string AG_CODEAGENCE, string CL_CODECLIENT, string CL_TELEPHONE, string CT_CODECARTE, string DATEJOURNEE1, string DATEJOURNEE2, string ET_TYPEETAT, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string LG_CODELANGUE, string OS_MACADRESSE);

        /// <summary>
        /// Transfers over the same date range, keyed like pvgListeDesTransactionTontine but without
        /// CL_TELEPHONE.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<clsTransactiontontine> pvgListeDesVirementTontine(string DATEJOURNEE, string AG_CODEAGENCE, string CL_CODECLIENT, string CT_CODECARTE, string DATEJOURNEE1, string DATEJOURNEE2, string ET_TYPEETAT, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string LG_CODELANGUE, string OS_MACADRESSE);

        /// <summary>
        /// Network list filtered by CL_ADRESSEGEOGRAPHIQUE with a NOMBRELIGNE count. It takes no
        /// agency key.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<clsReseau> pvgReseau(string DATEJOURNEE, string NOMBRELIGNE, string CL_ADRESSEGEOGRAPHIQUE, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string LG_CODELANGUE, string OS_MACADRESSE);

        /// <summary>
        /// Same sixteen parameters and clsTontinewebUserTransaction reply as
        /// pvgUserTransactionClient; in the contract only the operation name and its URI differ.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<clsTontinewebUserTransaction> pvgUserTransaction(string DATEJOURNEE, string AG_CODEAGENCE, string CL_CODECLIENT, string OP_CODEOPERATEUR, string CL_IDCLIENT, string MB_IDTIERS, string MC_DATEPIECE1, string MC_DATEPIECE2, string MC_NBRELIGNE, string CT_IDCARTE, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string LG_CODELANGUE, string OS_MACADRESSE);
        #endregion
    }
}
