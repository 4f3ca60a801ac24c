/*
 * Starts the JSON web service: sets fr-FR as default and main-thread culture, reads the base
 * address from the ADRESSESERVICE app setting, builds a WebHttpBinding with raised size limits,
 * hosts TontinewebClasse on ITontinewebClasse with clsWebHttpBehaviorJson, then blocks forever so
 * the process keeps serving.
 */
using System;
using System.Configuration;
using System.Globalization;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Threading;

namespace TontineMobile.WCF
{
    /// <summary>
    /// Demarrage du service (WebServiceHost) a l'adresse de App.config
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            //Parametres regionaux francais (dates jj/mm/aaaa), comme sur le serveur d'origine
            CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("fr-FR");
            Thread.CurrentThread.CurrentCulture = CultureInfo.DefaultThreadCurrentCulture;
            // A missing ADRESSESERVICE setting gives null, and new Uri(null) then throws before
            // the host opens.
            string vlpAdresse = ConfigurationManager.AppSettings["ADRESSESERVICE"];
            WebHttpBinding vlpBinding = new WebHttpBinding();
            //Les photos et signatures (base64) doivent passer
            vlpBinding.MaxReceivedMessageSize = int.MaxValue;
            vlpBinding.MaxBufferSize = int.MaxValue;
            vlpBinding.ReaderQuotas.MaxStringContentLength = int.MaxValue;
            vlpBinding.ReaderQuotas.MaxArrayLength = int.MaxValue;
            vlpBinding.ReaderQuotas.MaxDepth = 64;

            WebServiceHost vlpHote = new WebServiceHost(typeof(TontinewebClasse), new Uri(vlpAdresse));
            vlpHote.AddServiceEndpoint(typeof(ITontinewebClasse), vlpBinding, "").Behaviors.Add(new clsWebHttpBehaviorJson());
            vlpHote.Open();
            Console.WriteLine("Service TontineMobile.WCF demarre : " + vlpAdresse);
            // Open returns at once; sleeping forever keeps Main, and with it the host, alive.
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
