/*
 * Runs parameterized queries against a SQLite database through one shared connection and an
 * optional transaction. The connection string is the "TontineMobile" entry of App.config with
 * |DataDirectory| replaced by the application base directory, and a missing database file is first
 * created by running an embedded SQL script. To group statements, call pvgDemarrerTransaction, run
 * the queries, then pvgTerminerTransaction, which commits or rolls back and closes the connection.
 * With no shared connection, each query opens and disposes a connection of its own.
 */
using System;
using System.Configuration;
using System.Data;
using System.IO;
using Mono.Data.Sqlite;

namespace TontineMobile.WSTOOLS
{
    /// <summary>
    /// Connexion a la base de donnees (SQLite) et transaction en cours
    /// </summary>
    public class clsDonnee
    {
        #region Les Propriétés
        /// <summary>
        /// While set, every query of this instance runs on it; null makes each query open its own
        /// connection.
        /// </summary>
        private SqliteConnection _Connection;
        /// <summary>
        /// Attached to every command built in pvpExecuter, so queries run inside it while a
        /// transaction is active.
        /// </summary>
        private SqliteTransaction _Transaction;
        /// <summary>
        /// Static, so that instances on different threads cannot both see the file as missing and
        /// run the creation script twice.
        /// </summary>
        private static readonly object _VerrouCreationBase = new object();

        public string vogCleCryptage { get; set; }
        public string vogUtilisateur { get; set; }
        #endregion

        #region Connexion et transaction
        //------------------------------------------------------------------------------
        //Chaine de connexion de App.config; la base est creee a partir du script si le fichier n'existe pas
        //------------------------------------------------------------------------------
        private static string pvpChaineConnexion()
        {
            // Example: "Data Source=|DataDirectory|base.db" with base directory "/app/" gives
            // "/app/base.db"; trimming then adding one separator leaves exactly one between
            // directory and file name.
            string vlpChaine = ConfigurationManager.ConnectionStrings["TontineMobile"].ConnectionString
                .Replace("|DataDirectory|", AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\') + Path.DirectorySeparatorChar);
            string vlpFichier = new SqliteConnectionStringBuilder(vlpChaine).DataSource;
            lock (_VerrouCreationBase)
            {
                // The existence check and the creation happen under the same lock, so only the
                // first caller creates the file.
                if (!File.Exists(vlpFichier))
                {
                    string vlpScript;
                    using (Stream vlpFlux = typeof(clsDonnee).Assembly.GetManifestResourceStream("TontineMobile.sql"))
                    using (StreamReader vlpLecteur = new StreamReader(vlpFlux))
                        vlpScript = vlpLecteur.ReadToEnd();
                    using (SqliteConnection vlpConnexion = new SqliteConnection(vlpChaine))
                    {
                        vlpConnexion.Open();
                        using (SqliteCommand vlpCommande = new SqliteCommand(vlpScript, vlpConnexion))
                            vlpCommande.ExecuteNonQuery();
                    }
                }
            }
            return vlpChaine;
        }

        public void pvgConnectionBase()
        {
            // A second call keeps an already open connection instead of replacing it.
            if (_Connection != null && _Connection.State == ConnectionState.Open) return;
            _Connection = new SqliteConnection(pvpChaineConnexion());
            _Connection.Open();
        }

        public void pvgDeConnectionBase()
        {
            if (_Connection != null) _Connection.Dispose();
            _Connection = null;
        }

        public void pvgDemarrerTransaction()
        {
            pvgConnectionBase();
            // The connection opened here stays in _Connection, so every later query of this
            // instance joins the transaction.
            _Transaction = _Connection.BeginTransaction();
        }

        //------------------------------------------------------------------------------
        //vppAnnuler = true : annulation (rollback), false : validation (commit)
        //------------------------------------------------------------------------------
        public void pvgTerminerTransaction(bool vppAnnuler)
        {
            // Without an active transaction this only closes the connection.
            if (_Transaction != null)
            {
                if (vppAnnuler) _Transaction.Rollback();
                else _Transaction.Commit();
                _Transaction.Dispose();
                _Transaction = null;
            }
            // After commit or rollback the connection is closed, so later queries fall back to
            // their own connections until a new transaction starts.
            pvgDeConnectionBase();
        }
        #endregion

        #region Execution des requetes
        //------------------------------------------------------------------------------
        //Execute une requete parametree sur la connexion en cours (ou une connexion ouverte pour elle seule)
        //------------------------------------------------------------------------------
        private T pvpExecuter<T>(string vppRequete, object[] vppNomParametre, object[] vppValeurParametre, Func<SqliteCommand, T> vppExecution)
        {
            // Decided by _Connection being null, not by its state.
            bool vlpConnexionPropre = _Connection == null;
            SqliteConnection vlpConnexion = vlpConnexionPropre ? new SqliteConnection(pvpChaineConnexion()) : _Connection;
            try
            {
                if (vlpConnexionPropre) vlpConnexion.Open();
                using (SqliteCommand vlpCommande = new SqliteCommand(vppRequete, vlpConnexion, _Transaction))
                {
                    // Names and values are paired by index; null names skip the loop, and a null
                    // value is sent as DBNull.
                    for (int i = 0; vppNomParametre != null && i < vppNomParametre.Length; i++)
                        vlpCommande.Parameters.AddWithValue(vppNomParametre[i].ToString(), vppValeurParametre[i] ?? DBNull.Value);
                    return vppExecution(vlpCommande);
                }
            }
            finally
            {
                // Only a connection opened here is disposed; the shared one stays open for the
                // transaction.
                if (vlpConnexionPropre) vlpConnexion.Dispose();
            }
        }

        public DataSet pvgExecuterRequeteDataSet(string vppRequete, object[] vppNomParametre, object[] vppValeurParametre)
        {
            return pvpExecuter(vppRequete, vppNomParametre, vppValeurParametre, vlpCommande =>
            {
                DataSet vlpDataSet = new DataSet();
                // Each result set of the query becomes one table of the DataSet.
                new SqliteDataAdapter(vlpCommande).Fill(vlpDataSet);
                return vlpDataSet;
            });
        }

        //Premiere colonne de la premiere ligne (null sans ligne)
        public object pvgExecuterRequeteScalaire(string vppRequete, object[] vppNomParametre, object[] vppValeurParametre)
        {
            // Gives null when the query returns no row.
            return pvpExecuter(vppRequete, vppNomParametre, vppValeurParametre, vlpCommande => vlpCommande.ExecuteScalar());
        }

        public int pvgExecuterRequete(string vppRequete, object[] vppNomParametre, object[] vppValeurParametre)
        {
            // Returns the count from ExecuteNonQuery, the number of rows changed.
            return pvpExecuter(vppRequete, vppNomParametre, vppValeurParametre, vlpCommande => vlpCommande.ExecuteNonQuery());
        }
        #endregion
    }
}
