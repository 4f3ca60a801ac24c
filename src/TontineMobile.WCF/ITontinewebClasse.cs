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
        #region Portefeuille-ISO2023 : client, connexion, deconnexion
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        clsClient pvgVerificationClient(string DATEJOURNEE, string AG_CODEAGENCE, string CL_CODECLIENT, string OP_CODEOPERATEUR, string LG_CODELANGUE, string SL_LOGIN, string SL_MOTPASSE, string TYPEOPERATEUR, string OS_MACADRESSE);

        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        clsMiccomptewebUserLogin pvgUserLogin(string SL_LOGIN, string SL_MOTPASSE, string SL_VERSIONAPK, string TYPEOPERATEUR, string LG_CODELANGUE, string OS_MACADRESSE);

        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        clsMiccomptewebUserLogin pvgUserLoginDeconnection(string DATEJOURNEE, string SL_LOGIN, string SL_MOTPASSE, string TYPEOPERATEUR, string LG_CODELANGUE, string OS_MACADRESSE);
        #endregion

        #region TontineWS : listes
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<clsPieceidentite> pvgChargerDansDataSetPourComboPieceidentite(string DATEJOURNEE, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string LG_CODELANGUE, string OS_MACADRESSE);

        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<clsTontinemise> pvgChargerDansDataSetPourComboMise(string DATEJOURNEE, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string LG_CODELANGUE, string OS_MACADRESSE);

        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<clsActivite> pvgChargerDansDataSetPourComboActivite(string DATEJOURNEE, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string LG_CODELANGUE, string OS_MACADRESSE);

        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<clsCommune> pvgChargerDansDataSetPourComboCommune(string DATEJOURNEE, string VL_CODEVILLE, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK, string LG_CODELANGUE, string OS_MACADRESSE);
        #endregion
    }
}
