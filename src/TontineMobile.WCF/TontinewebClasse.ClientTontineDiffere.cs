/*
 * Creates a batch of clients one at a time. For each client it also saves a photo and a signature
 * in its own transaction. Each list item goes to pvgCreationClientTontineBis with a new clsDonnee
 * whose key and user come from the OE_D and OE_X app settings. The string in SL_RESULTAT decides
 * whether the photo step runs. That step decodes base64 images, links them to the CL_IDCLIENT
 * returned by the creation, and ends the transaction according to clsObjetRetour. The caller gets
 * back the first failed result, or the last result if no item failed.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using TontineMobile.WSTOOLS;
using System.Data.Sql;
using System.Data.SqlClient;
using TontineMobile.WSBLL;
using System.Configuration;
using TontineMobile.BOJ;


namespace TontineMobile.WCF
{
    public partial class TontinewebClasse : ITontinewebClasse
    {
        #region "Fonctions"   

        /// <summary>
        /// An empty list skips the loop and returns the blank object built below, with no result
        /// fields set. A null list throws when the foreach starts.
        /// </summary>
        public clsMiccomptewebmotpasseoublie pvgCreationClientTontineDiffere(List<clsParametreClientdiffere> Objet)
        {
            // This is shared by all items. Only the photo step sets it, and its OR_BOOLEEN decides
            // how that step's transaction ends in the finally block.
            clsObjetRetour clsObjetRetour = new clsObjetRetour();

            // This holds the latest creation result. Each item replaces it, so after the loop it
            // reflects only the last item processed.
            clsMiccomptewebmotpasseoublie clsMiccomptewebmotpasseoublie = new clsMiccomptewebmotpasseoublie();

            //Premier epargnant du lot en echec
            clsMiccomptewebmotpasseoublie clsMiccomptewebmotpasseoublieEchec = null;
            foreach (clsParametreClientdiffere clsParametreClientdiffere in Objet)
            {

                #region "Autres parametres"

                // Etablir la connexion de l'utilisateur
                clsDonnee = new clsDonnee();


                // CHARGEMENT DES PARAMETRES DE L'OBJET ENVOI.
                clsObjetEnvoi clsObjetEnvoi = new clsObjetEnvoi();
                // The settings are read again for every item, so each creation call gets its own
                // connection object with the same key and user.
                clsObjetEnvoi.OE_D = ConfigurationManager.AppSettings["OE_D"];
                clsObjetEnvoi.OE_X = ConfigurationManager.AppSettings["OE_X"];
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                clsDonnee.vogUtilisateur = clsObjetEnvoi.OE_X;


                #endregion




                #region "Procédure pvgCreationClientTontineDiffere"

                // The whole client record is forwarded field by field. The returned object carries
                // SL_RESULTAT, SL_MESSAGE, CL_IDCLIENT and OP_CODEOPERATEUR, which the rest of the
                // loop uses.
                clsMiccomptewebmotpasseoublie = pvgCreationClientTontineBis(clsParametreClientdiffere.DATEJOURNEE,
              
                    clsParametreClientdiffere.AG_CODEAGENCE
                    , clsParametreClientdiffere.OP_CODEOPERATEUR
                    , clsParametreClientdiffere.CO_CODECOMMUNE
                    , clsParametreClientdiffere.EJ_ADRESSEGEOGRAPHIQUE
                    , clsParametreClientdiffere.PY_CODEPAYSNATIONALITE
                    , clsParametreClientdiffere.SM_CODESITUATIONMATRIMONIALE
                    , clsParametreClientdiffere.PF_CODEPROFESSION
                    , clsParametreClientdiffere.PI_CODEPIECE
                    , clsParametreClientdiffere.EJ_BOITEPOSTALE
                    , clsParametreClientdiffere.EJ_NOMEPARGNANTJOURNALIER
                    , clsParametreClientdiffere.EJ_PRENOMEPARGNANTJOURNALIER
                    , clsParametreClientdiffere.EJ_DATENAISSANCE
                    , clsParametreClientdiffere.EJ_LIEUNAISSANCE
                    , clsParametreClientdiffere.EJ_TELEPHONE
                    , clsParametreClientdiffere.EJ_FAX
                    , clsParametreClientdiffere.EJ_EMAIL
                    , clsParametreClientdiffere.EJ_SITEWEB
                    , clsParametreClientdiffere.EJ_NUMPIECE
                    , clsParametreClientdiffere.EJ_DATEEXPIRATIONPIECE
                    , clsParametreClientdiffere.EJ_REGIMEMATRIMONIALE
                    , clsParametreClientdiffere.EJ_NBENFANT
                    , clsParametreClientdiffere.CM_IDCOMMERCIAL
                    , clsParametreClientdiffere.MI_VALEUR
                    , clsParametreClientdiffere.EJ_LONGITUDELATIITUDE
                    , clsParametreClientdiffere.TYPEOPERATION
                    , clsParametreClientdiffere.SL_LOGIN
                    , clsParametreClientdiffere.SL_MOTDEPASSE
                    , clsParametreClientdiffere.SL_CLESESSION
                    , clsParametreClientdiffere.SL_VERSIONAPK
                    , clsParametreClientdiffere.LG_CODELANGUE
                    , clsParametreClientdiffere.OS_MACADRESSE
                    , clsDonnee
                    , clsObjetEnvoi);



                // The comparison is exact and case-sensitive. Any value other than "TRUE" skips
                // the photo step for this item.
                if (clsMiccomptewebmotpasseoublie.SL_RESULTAT == "TRUE")
                {

                    clsDonnee = new clsDonnee();

                    clsObjetEnvoi.OE_D = ConfigurationManager.AppSettings["OE_D"];
                    clsObjetEnvoi.OE_X = ConfigurationManager.AppSettings["OE_X"];
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    clsDonnee.vogUtilisateur = clsObjetEnvoi.OE_X;

                    //chargement de l'entité d'ajout de la photo du compte
                    clsTontineEpargnantJournalierphoto clsTontineEpargnantJournalierphoto = new clsTontineEpargnantJournalierphoto();


                   // This is passed unchanged as TYPEOPERATION on the photo entity.
                   int Val = 0;

                 byte[] photographie = null;
                 byte[] signature = null;



                    // Base64 decoding is inside the try block. A malformed PHOTO or SIGNATURE
                    // string raises a FormatException, and the general catch turns it into a
                    // failure for this item.
                    try
                    {
                    // A null or empty image string leaves the matching byte array null, and null
                    // is what gets stored.
                    if (!string.IsNullOrEmpty(clsParametreClientdiffere.PHOTO))
                        photographie = System.Convert.FromBase64String(clsParametreClientdiffere.PHOTO);
                    if (!string.IsNullOrEmpty(clsParametreClientdiffere.SIGNATURE))
                        signature = System.Convert.FromBase64String(clsParametreClientdiffere.SIGNATURE);

                    //Affectation des valeurs

                    clsTontineEpargnantJournalierphoto.AG_CODEAGENCE = clsParametreClientdiffere.AG_CODEAGENCE;
                    // The photo is keyed by the client id returned from the creation call, not by
                    // any field of the input item.
                    clsTontineEpargnantJournalierphoto.EJ_IDEPARGNANTJOURNALIER = clsMiccomptewebmotpasseoublie.CL_IDCLIENT;
                    clsTontineEpargnantJournalierphoto.EJ_PHOTO = photographie;
                    clsTontineEpargnantJournalierphoto.EJ_SIGNATURE = signature;
                    clsTontineEpargnantJournalierphoto.OP_CODEOPERATEUR = clsMiccomptewebmotpasseoublie.OP_CODEOPERATEUR;
                    clsTontineEpargnantJournalierphoto.TYPEOPERATION = Val;



                    clsDonnee = new clsDonnee();
                    clsObjetEnvoi.OE_D = ConfigurationManager.AppSettings["OE_D"];
                    clsObjetEnvoi.OE_X = ConfigurationManager.AppSettings["OE_X"];
                    clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                    clsDonnee.vogUtilisateur = clsObjetEnvoi.OE_X;



                        // The transaction starts only after the entity and connection are ready,
                        // just before the insert.
                        clsDonnee.pvgDemarrerTransaction();


                        // OR_BOOLEEN becomes true whenever pvgAjouterPhotoEpargnant returns
                        // without throwing. Its return value is kept as the second argument.
                        clsObjetRetour.SetValue(true,
                            clsTontinewebWSBLL.pvgAjouterPhotoEpargnant(clsDonnee,
                                                   clsTontineEpargnantJournalierphoto, clsObjetEnvoi), "");

                    }
                    catch (SqlException ex)
                    {
                        // A failed photo step overwrites the creation result with "FALSE" even
                        // though the client was already created. This makes the item count as
                        // failed at the end of the loop.
                        clsObjetRetour.SetValue(false);
                        clsMiccomptewebmotpasseoublie.SL_RESULTAT = "FALSE";
                        clsMiccomptewebmotpasseoublie.SL_MESSAGE = ex.Message;
                    }
                    catch (Exception ex)
                    {
                        clsObjetRetour.SetValue(false);
                        clsMiccomptewebmotpasseoublie.SL_RESULTAT = "FALSE";
                        clsMiccomptewebmotpasseoublie.SL_MESSAGE = ex.Message;
                    }
                    finally
                    {
                        // The argument is true when the photo step failed and false when it
                        // succeeded. This ties the way the transaction ends to this item's
                        // outcome.
                        clsDonnee.pvgTerminerTransaction(!clsObjetRetour.OR_BOOLEEN);
                    }
                }
                #endregion

                // Only the first "FALSE" result is kept. For example, results TRUE, FALSE, FALSE
                // return the second item's object. A result that is neither "TRUE" nor "FALSE" is
                // never recorded here.
                if (clsMiccomptewebmotpasseoublieEchec == null && clsMiccomptewebmotpasseoublie.SL_RESULTAT == "FALSE") clsMiccomptewebmotpasseoublieEchec = clsMiccomptewebmotpasseoublie;
            }



            // If no item failed, for example results TRUE, TRUE, this returns the last item's
            // result.
            return clsMiccomptewebmotpasseoublieEchec ?? clsMiccomptewebmotpasseoublie;

        }

        #endregion

    }
}
