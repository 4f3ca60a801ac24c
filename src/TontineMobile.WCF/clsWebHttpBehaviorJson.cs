using System;
using System.Runtime.Serialization.Json;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.Xml;

namespace TontineMobile.WCF
{
    /// <summary>
    /// WebHttpBehavior dont la requete JSON (objet dont les noms sont ceux des parametres) est lue en une fois :
    /// sous Mono, WrappedRequest ne lit que le premier parametre
    /// </summary>
    public class clsWebHttpBehaviorJson : WebHttpBehavior
    {
        protected override IDispatchMessageFormatter GetRequestDispatchFormatter(OperationDescription operationDescription, ServiceEndpoint endpoint)
        {
            return new clsFormateurRequeteJson(operationDescription);
        }
    }

    public class clsFormateurRequeteJson : IDispatchMessageFormatter
    {
        private readonly OperationDescription _Operation;

        public clsFormateurRequeteJson(OperationDescription vppOperation)
        {
            _Operation = vppOperation;
        }

        //------------------------------------------------------------------------------
        //Chaque membre de l'objet JSON va au parametre de meme nom; les autres sont ignores
        //------------------------------------------------------------------------------
        public void DeserializeRequest(Message message, object[] parameters)
        {
            if (message.IsEmpty) return;
            XmlDictionaryReader vlpLecteur = message.GetReaderAtBodyContents();
            vlpLecteur.MoveToContent();
            if (vlpLecteur.IsEmptyElement) return;
            vlpLecteur.ReadStartElement();
            while (vlpLecteur.MoveToContent() == XmlNodeType.Element)
            {
                MessagePartDescription vlpParametre = null;
                foreach (MessagePartDescription vlpPartie in _Operation.Messages[0].Body.Parts)
                    if (vlpPartie.Name == vlpLecteur.LocalName) vlpParametre = vlpPartie;
                if (vlpParametre == null) vlpLecteur.Skip();
                else parameters[vlpParametre.Index] = new DataContractJsonSerializer(vlpParametre.Type).ReadObject(vlpLecteur, false);
            }
        }

        public Message SerializeReply(MessageVersion messageVersion, object[] parameters, object result)
        {
            throw new NotSupportedException();
        }
    }
}
