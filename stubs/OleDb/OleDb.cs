// Stand-in for System.Data.OleDb with the Jet provider (Microsoft.Jet.OLEDB.4.0), compiled into the
// program: Mono's OleDb throws NotImplementedException. The "Access database" is a SQLite file, and
// every command is handed to SQLite through Mono.Data.Sqlite. Only the types and members the program
// calls are here. It behaves as Jet does for this program's SQL: parameters bind by position in the
// order they were added ("?" and "@Name" alike), "Delete * From", #m/d/yyyy# dates and Last(col) run
// unchanged, and German numbers written as text ('12,50') go into number columns as those numbers.
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public enum OleDbType
    {
        SmallInt = 2,
        Integer = 3,
        Single = 4,
        Boolean = 11,
        Char = 129
    }

    public sealed class OleDbConnection : DbConnection
    {
        private string connectionString = "";
        internal SqliteConnection Inner;

        public OleDbConnection() { }

        public OleDbConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public override string ConnectionString
        {
            get { return connectionString; }
            set { connectionString = value ?? ""; }
        }

        public override ConnectionState State
        {
            get { return Inner == null ? ConnectionState.Closed : ConnectionState.Open; }
        }

        public override string DataSource { get { return Setting("Data Source"); } }
        public override string Database { get { return ""; } }
        public override string ServerVersion { get { return "04.00.0000"; } }

        /// <summary>Value of one "key=value" entry of the connection string, keys without regard to case.</summary>
        private string Setting(string key)
        {
            foreach (string part in connectionString.Split(';'))
            {
                int eq = part.IndexOf('=');
                if (eq > 0 && string.Equals(part.Substring(0, eq).Trim(), key, StringComparison.OrdinalIgnoreCase))
                {
                    return part.Substring(eq + 1).Trim();
                }
            }
            return "";
        }

        private static string LocalPath(string path)
        {
            return path.Replace('\\', '/');
        }

        public override void Open()
        {
            if (Inner != null)
            {
                throw new InvalidOperationException("Die Verbindung ist bereits geöffnet.");
            }
            string file = LocalPath(DataSource);
            // A missing database file raises InvalidOperationException in this stub, whereas the
            // real OleDbConnection with Jet reports it as an OleDbException.
            if (file.Length == 0 || !File.Exists(file))
            {
                throw new InvalidOperationException("Die Datei '" + DataSource + "' wurde nicht gefunden.");
            }
            // The workgroup file must be there; the sign-in against it is a sign-in service and not checked.
            string systemDatabase = Setting("Jet OLEDB:System Database");
            if (systemDatabase.Length > 0 && !File.Exists(LocalPath(systemDatabase)))
            {
                throw new InvalidOperationException("Die Arbeitsgruppen-Informationsdatei '" + systemDatabase + "' wurde nicht gefunden.");
            }
            SqliteConnection connection = new SqliteConnection("Data Source=" + file + ";Version=3");
            connection.Open();
            SqliteFunction.RegisterFunction(typeof(JetLast));
            Inner = connection;
        }

        public override void Close()
        {
            if (Inner != null)
            {
                Inner.Close();
                Inner = null;
            }
        }

        public override void ChangeDatabase(string databaseName)
        {
            throw new NotSupportedException();
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            // Transactions are refused here, whereas the real OleDbConnection's BeginTransaction
            // starts one. The DbTransaction a command holds is stored but never used.
            throw new NotSupportedException();
        }

        protected override DbCommand CreateDbCommand()
        {
            return new OleDbCommand("", this);
        }
    }

    /// <summary>Jet's Last(): the value of the last row read.</summary>
    [SqliteFunction(Name = "LAST", Arguments = 1, FuncType = FunctionType.Aggregate)]
    internal sealed class JetLast : SqliteFunction
    {
        public override void Step(object[] args, int stepNumber, ref object contextData)
        {
            contextData = args[0];
        }

        public override object Final(object contextData)
        {
            return contextData;
        }
    }

    public sealed class OleDbCommand : DbCommand
    {
        private readonly OleDbParameterCollection parameters = new OleDbParameterCollection();

        public OleDbCommand() { CommandText = ""; }

        public OleDbCommand(string cmdText, OleDbConnection connection)
        {
            CommandText = cmdText;
            Connection = connection;
        }

        public override string CommandText { get; set; }
        /// <summary>
        /// CommandTimeout starts at 0 here, not at the real default of 30, and CommandType starts
        /// at 0 rather than Text. Neither is passed on to SQLite, so every command runs as SQL
        /// text.
        /// </summary>
        public override int CommandTimeout { get; set; }
        public override CommandType CommandType { get; set; }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }
        public new OleDbConnection Connection { get; set; }
        public new OleDbParameterCollection Parameters { get { return parameters; } }

        protected override DbConnection DbConnection
        {
            get { return Connection; }
            set { Connection = (OleDbConnection)value; }
        }

        protected override DbParameterCollection DbParameterCollection { get { return parameters; } }
        protected override DbTransaction DbTransaction { get; set; }

        public override void Cancel() { }
        public override void Prepare() { }

        protected override DbParameter CreateDbParameter()
        {
            return new OleDbParameter();
        }

        private static readonly Regex GermanNumber = new Regex(@"^-?\d+(\.\d{3})*,\d+$");
        private static readonly Regex JetDate = new Regex(@"^(\d{1,2})/(\d{1,2})/(\d{4})$");
        private static readonly Regex DeleteStar = new Regex(@"^\s*Delete\s+\*\s+From\b", RegexOptions.IgnoreCase);

        /// <summary>
        /// Jet SQL to SQLite: "?" and "@Name" outside literals become positional "?", a #m/d/yyyy#
        /// date becomes 'yyyy-mm-dd', a literal German number becomes that number.
        /// </summary>
        internal static string Translate(string sql)
        {
            StringBuilder result = new StringBuilder();
            int i = 0;
            while (i < sql.Length)
            {
                char c = sql[i];
                if (c == '\'')
                {
                    int end = i + 1;
                    StringBuilder literal = new StringBuilder();
                    while (end < sql.Length && !(sql[end] == '\'' && (end + 1 >= sql.Length || sql[end + 1] != '\'')))
                    {
                        if (sql[end] == '\'')
                        {
                            end++;
                        }
                        literal.Append(sql[end]);
                        end++;
                    }
                    string text = literal.ToString();
                    if (GermanNumber.IsMatch(text))
                    {
                        result.Append(decimal.Parse(text, NumberStyles.Number, CultureInfo.GetCultureInfo("de-DE")).ToString(CultureInfo.InvariantCulture));
                    }
                    else
                    {
                        result.Append(sql, i, Math.Min(end + 1, sql.Length) - i);
                    }
                    i = end + 1;
                }
                else if (c == '#')
                {
                    int end = sql.IndexOf('#', i + 1);
                    Match date = end > 0 ? JetDate.Match(sql.Substring(i + 1, end - i - 1)) : Match.Empty;
                    if (!date.Success)
                    {
                        throw new InvalidOperationException("Syntaxfehler im Datum: " + sql);
                    }
                    result.AppendFormat("'{0}-{1:D2}-{2:D2}'", date.Groups[3].Value, int.Parse(date.Groups[1].Value), int.Parse(date.Groups[2].Value));
                    i = end + 1;
                }
                else if (c == '@')
                {
                    i++;
                    while (i < sql.Length && (char.IsLetterOrDigit(sql[i]) || sql[i] == '_'))
                    {
                        i++;
                    }
                    result.Append('?');
                }
                else
                {
                    result.Append(c);
                    i++;
                }
            }
            return DeleteStar.Replace(result.ToString(), "DELETE FROM");
        }

        private SqliteCommand CreateSqliteCommand()
        {
            if (Connection == null || Connection.Inner == null)
            {
                throw new InvalidOperationException("ExecuteReader erfordert eine geöffnete Verbindung.");
            }
            SqliteCommand command = new SqliteCommand(Translate(CommandText), Connection.Inner);
            foreach (OleDbParameter parameter in parameters)
            {
                SqliteParameter bound = new SqliteParameter();
                // Only each parameter's Value reaches SQLite. OleDbType, Size and Direction are
                // ignored, whereas the real provider binds with the declared type and size.
                bound.Value = parameter.Value ?? DBNull.Value;
                command.Parameters.Add(bound);
            }
            return command;
        }

        public new OleDbDataReader ExecuteReader()
        {
            return new OleDbDataReader(CreateSqliteCommand().ExecuteReader());
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            // The CommandBehavior argument is ignored, so CloseConnection, SingleRow and the like
            // have none of the effect they have in the real OleDbCommand.
            return ExecuteReader();
        }

        public override int ExecuteNonQuery()
        {
            using (SqliteCommand command = CreateSqliteCommand())
            {
                return command.ExecuteNonQuery();
            }
        }

        public override object ExecuteScalar()
        {
            using (SqliteCommand command = CreateSqliteCommand())
            {
                return command.ExecuteScalar();
            }
        }
    }

    public sealed class OleDbParameter : DbParameter
    {
        public OleDbParameter() { }

        public OleDbParameter(string name, object value)
        {
            ParameterName = name;
            Value = value;
        }

        public OleDbParameter(string name, OleDbType dataType, int size, string sourceColumn)
        {
            ParameterName = name;
            OleDbType = dataType;
            Size = size;
            SourceColumn = sourceColumn;
        }

        /// <summary>
        /// OleDbType and DbType are separate fields here, and ResetDbType below does nothing. In
        /// the real OleDbParameter, setting one of these types changes the other.
        /// </summary>
        public OleDbType OleDbType { get; set; }
        public override DbType DbType { get; set; }
        public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;
        public override bool IsNullable { get; set; }
        public override string ParameterName { get; set; }
        public override int Size { get; set; }
        public override string SourceColumn { get; set; }
        public override bool SourceColumnNullMapping { get; set; }
        public override DataRowVersion SourceVersion { get; set; } = DataRowVersion.Current;
        public override object Value { get; set; }

        public override void ResetDbType() { }
    }

    public sealed class OleDbParameterCollection : DbParameterCollection
    {
        private readonly List<OleDbParameter> items = new List<OleDbParameter>();

        public OleDbParameter Add(string parameterName, OleDbType oleDbType, int size, string sourceColumn)
        {
            OleDbParameter parameter = new OleDbParameter(parameterName, oleDbType, size, sourceColumn);
            items.Add(parameter);
            return parameter;
        }

        public OleDbParameter AddWithValue(string parameterName, object value)
        {
            OleDbParameter parameter = new OleDbParameter(parameterName, value);
            items.Add(parameter);
            return parameter;
        }

        public override int Count { get { return items.Count; } }
        public override object SyncRoot { get { return ((ICollection)items).SyncRoot; } }

        public override int Add(object value)
        {
            // The cast lets a null through into the list, where the real collection throws
            // ArgumentNullException. There is also no check that the parameter already belongs to
            // another collection, which the real one refuses with ArgumentException.
            items.Add((OleDbParameter)value);
            return items.Count - 1;
        }

        public override void AddRange(Array values)
        {
            foreach (object value in values)
            {
                Add(value);
            }
        }

        public override void Clear() { items.Clear(); }
        public override bool Contains(object value) { return items.Contains((OleDbParameter)value); }
        public override bool Contains(string value) { return IndexOf(value) >= 0; }
        public override void CopyTo(Array array, int index) { ((ICollection)items).CopyTo(array, index); }
        public override IEnumerator GetEnumerator() { return items.GetEnumerator(); }
        public override int IndexOf(object value) { return items.IndexOf((OleDbParameter)value); }
        public override int IndexOf(string parameterName) { return items.FindIndex(p => p.ParameterName == parameterName); }
        public override void Insert(int index, object value) { items.Insert(index, (OleDbParameter)value); }
        public override void Remove(object value) { items.Remove((OleDbParameter)value); }
        public override void RemoveAt(int index) { items.RemoveAt(index); }
        public override void RemoveAt(string parameterName) { items.RemoveAt(IndexOf(parameterName)); }
        protected override DbParameter GetParameter(int index) { return items[index]; }
        protected override DbParameter GetParameter(string parameterName) { return items[IndexOf(parameterName)]; }
        protected override void SetParameter(int index, DbParameter value) { items[index] = (OleDbParameter)value; }
        protected override void SetParameter(string parameterName, DbParameter value) { items[IndexOf(parameterName)] = (OleDbParameter)value; }
    }

    /// <summary>Reads SQLite's rows; a column declared SINGLE reads as float, as Jet's Single does.</summary>
    public sealed class OleDbDataReader : DbDataReader
    {
        private readonly SqliteDataReader inner;

        internal OleDbDataReader(SqliteDataReader inner)
        {
            this.inner = inner;
        }

        private bool IsSingle(int ordinal)
        {
            return string.Equals(inner.GetDataTypeName(ordinal), "SINGLE", StringComparison.OrdinalIgnoreCase);
        }

        public override object GetValue(int ordinal)
        {
            object value = inner.GetValue(ordinal);
            if (IsSingle(ordinal) && !(value is DBNull))
            {
                return Convert.ToSingle(value, CultureInfo.InvariantCulture);
            }
            return value;
        }

        public override Type GetFieldType(int ordinal)
        {
            return IsSingle(ordinal) ? typeof(float) : inner.GetFieldType(ordinal);
        }

        public override int GetValues(object[] values)
        {
            int count = Math.Min(values.Length, FieldCount);
            for (int i = 0; i < count; i++)
            {
                values[i] = GetValue(i);
            }
            return count;
        }

        public override object this[int ordinal] { get { return GetValue(ordinal); } }
        public override object this[string name] { get { return GetValue(GetOrdinal(name)); } }
        public override int Depth { get { return inner.Depth; } }
        public override int FieldCount { get { return inner.FieldCount; } }
        public override bool HasRows { get { return inner.HasRows; } }
        public override bool IsClosed { get { return inner.IsClosed; } }
        public override int RecordsAffected { get { return inner.RecordsAffected; } }
        public override void Close() { inner.Close(); }
        public override bool GetBoolean(int ordinal) { return Convert.ToBoolean(GetValue(ordinal)); }
        public override byte GetByte(int ordinal) { return Convert.ToByte(GetValue(ordinal)); }
        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) { return inner.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length); }
        public override char GetChar(int ordinal) { return inner.GetChar(ordinal); }
        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) { return inner.GetChars(ordinal, dataOffset, buffer, bufferOffset, length); }
        public override string GetDataTypeName(int ordinal) { return inner.GetDataTypeName(ordinal); }
        public override DateTime GetDateTime(int ordinal) { return inner.GetDateTime(ordinal); }
        public override decimal GetDecimal(int ordinal) { return Convert.ToDecimal(GetValue(ordinal)); }
        public override double GetDouble(int ordinal) { return Convert.ToDouble(GetValue(ordinal)); }
        public override float GetFloat(int ordinal) { return Convert.ToSingle(GetValue(ordinal)); }
        public override Guid GetGuid(int ordinal) { return inner.GetGuid(ordinal); }
        public override short GetInt16(int ordinal) { return Convert.ToInt16(GetValue(ordinal)); }
        public override int GetInt32(int ordinal) { return Convert.ToInt32(GetValue(ordinal)); }
        public override long GetInt64(int ordinal) { return Convert.ToInt64(GetValue(ordinal)); }
        public override string GetName(int ordinal) { return inner.GetName(ordinal); }
        public override int GetOrdinal(string name) { return inner.GetOrdinal(name); }
        public override DataTable GetSchemaTable() { return inner.GetSchemaTable(); }
        public override string GetString(int ordinal) { return Convert.ToString(GetValue(ordinal)); }
        public override bool IsDBNull(int ordinal) { return inner.IsDBNull(ordinal); }
        public override bool NextResult() { return inner.NextResult(); }
        public override bool Read() { return inner.Read(); }
        public override IEnumerator GetEnumerator() { return new DbEnumerator(this, false); }
    }

    public sealed class OleDbDataAdapter : DbDataAdapter
    {
        /// <summary>A Jet Yes/No field is never Null: a new row's Yes/No value is No.</summary>
        public override int Fill(DataSet dataSet)
        {
            // Unlike the real OleDbDataAdapter, this Fill gives every bool column of every table
            // in the set a default of false, so new rows start at No instead of DBNull. Other Fill
            // overloads do not do this.
            int rows = base.Fill(dataSet);
            foreach (DataTable table in dataSet.Tables)
            {
                foreach (DataColumn column in table.Columns)
                {
                    if (column.DataType == typeof(bool))
                    {
                        column.DefaultValue = false;
                    }
                }
            }
            return rows;
        }

        public new OleDbCommand SelectCommand
        {
            get { return (OleDbCommand)base.SelectCommand; }
            set { base.SelectCommand = value; }
        }

        public new OleDbCommand InsertCommand
        {
            get { return (OleDbCommand)base.InsertCommand; }
            set { base.InsertCommand = value; }
        }

        public new OleDbCommand UpdateCommand
        {
            get { return (OleDbCommand)base.UpdateCommand; }
            set { base.UpdateCommand = value; }
        }

        public new OleDbCommand DeleteCommand
        {
            get { return (OleDbCommand)base.DeleteCommand; }
            set { base.DeleteCommand = value; }
        }
    }
}
