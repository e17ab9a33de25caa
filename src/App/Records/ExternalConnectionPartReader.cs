using System;
using Markup;
using ExternalConnectionVariants;
using Aspose.Cells.ExternalConnections;
using Aspose.Cells;

namespace App.Records
{
	internal class ExternalConnectionPartReader
	{
		private LoadContext loadContext;
		private Workbook workbook;
		private string partName;
		private XmlPart part;

		internal ExternalConnectionPartReader(LoadContext context, string name)
		{
			this.loadContext = context;
			this.workbook = context.workbook_0;
			this.partName = name;
		}

		internal void Read(XmlPart xmlPart)
		{
			this.part = xmlPart;
			this.ReadConnections();
		}

		private void ReadConnections()
		{
			ContainerNode root = this.part.GetRootElement();
			if (root == null)
			{
				return;
			}
			ExternalConnectionCollection connections = this.workbook.DataConnections;
			connections.string_0 = root.method_9("");
			foreach (object item in root.method_5())
			{
				if (item is ContainerNode)
				{
					ContainerNode connectionNode = (ContainerNode)item;
					ExternalConnection connection = null;
					NodeReference children = connectionNode.method_5();
					ContainerNode child = null;
					foreach (object childItem in children)
					{
						if (childItem is ContainerNode)
						{
							child = (ContainerNode)childItem;
							if (child.LocalName == "dbPr")
							{
								if (!this.IsOlapDatabaseConnection(children))
								{
									connection = new DBConnection();
								}
								else
								{
									connection = new DatabaseConnectionVariant();
								}
								this.ReadDbProperties((DBConnection)connection, child);
							}
							else
							{
								if (child.LocalName == "olapPr")
								{
									if (connection == null)
									{
										connection = new DatabaseConnectionVariant();
									}
									this.ReadOlapProperties((DatabaseConnectionVariant)connection, child);
								}
								else
								{
									if (child.LocalName == "textPr")
									{
										connection = new PlainExternalConnection();
										this.ReadTextProperties((PlainExternalConnection)connection, child);
									}
									else
									{
										if (child.LocalName == "webPr")
										{
											connection = new ExternalConnectionPlaceholder();
											this.ReadWebProperties((ExternalConnectionPlaceholder)connection, child);
										}
										else
										{
											if (child.LocalName == "parameters")
											{
												this.ReadParameters(connection.Parameters, child);
											}
											else
											{
												if (child.LocalName == "extLst" && connection != null)
												{
													connection.string_0 = child.vmethod_3();
												}
											}
										}
									}
								}
							}
						}
					}
					if (connection != null)
					{
						this.ReadConnectionAttributes(connection, connectionNode);
						connection.string_6 = connectionNode.vmethod_3();
						connections.AddConnection(connection);
					}
					else
					{
						connection = new GenericConnection();
						this.ReadConnectionAttributes(connection, connectionNode);
						connection.string_6 = connectionNode.vmethod_3();
						connections.AddConnection(connection);
					}
				}
			}
		}

		private void ReadDbProperties(DBConnection dbConnection, ContainerNode node)
		{
			string value = node.method_9("commandType");
			if (value != null)
			{
				dbConnection.CommandTypeValue = ConnectionValueParser.ParseOleDbCommandType(StringIdResolver.ParseInt(value));
			}
			dbConnection.CommandText = node.method_9("command");
			dbConnection.ConnectionInfoText = node.method_9("connection");
			dbConnection.CommandSource = node.method_9("serverCommand");
		}

		private void ReadOlapProperties(DatabaseConnectionVariant connection, ContainerNode node)
		{
		}

		private void ReadTextProperties(PlainExternalConnection connection, ContainerNode node)
		{
		}

		private void ReadWebProperties(ExternalConnectionPlaceholder connection, ContainerNode node)
		{
		}

		private void ReadParameters(ConnectionParameterCollection parameters, ContainerNode node)
		{
			if (node == null)
			{
				return;
			}
			ContainerNode parameterNode = null;
			string value;
			foreach (object item in node.method_5())
			{
				if (item is ContainerNode)
				{
					parameterNode = (ContainerNode)item;
					ConnectionParameter parameter = new ConnectionParameter();
					parameters.AddParameter(parameter);
					value = parameterNode.method_9("boolean");
					if (value != null)
					{
						if (value == "1")
						{
							parameter.ParameterValue = true;
						}
						else
						{
							parameter.ParameterValue = false;
						}
					}
					parameter.CellReferenceText = parameterNode.method_9("cell");
					value = parameterNode.method_9("double");
					if (value != null)
					{
						parameter.ParameterValue = StringIdResolver.ToDouble(value);
					}
					value = parameterNode.method_9("integer");
					if (value != null)
					{
						parameter.ParameterValue = StringIdResolver.ParseInt(value);
					}
					parameter.NameText = parameterNode.method_9("name");
					value = parameterNode.method_9("parameterType");
					if (value != null)
					{
						parameter.ParameterKind = ConnectionValueParser.ParseParameterType(value);
					}
					parameter.PromptText = parameterNode.method_9("prompt");
					value = parameterNode.method_9("refreshOnChange");
					if (value != null && value == "1")
					{
						parameter.RefreshOnChangeFlag = true;
					}
					value = parameterNode.method_9("sqlType");
					if (value != null)
					{
						parameter.SqlDataKind = ConnectionValueParser.ParseSqlDataType(StringIdResolver.ParseInt(value));
					}
					value = parameterNode.method_9("string");
					if (value != null)
					{
						parameter.ParameterValue = value;
					}
				}
			}
		}

		private void ReadConnectionAttributes(ExternalConnection connection, ContainerNode node)
		{
			string value = node.method_9("background");
			if (value != null && value == "1")
			{
				connection.bool_0 = true;
			}
			value = node.method_9("credentials");
			if (value != null)
			{
				connection.credentialsMethodType_0 = ConnectionValueParser.ParseCredentialsMethod(value);
			}
			value = node.method_9("deleted");
			if (value != null && value == "1")
			{
				connection.bool_1 = true;
			}
			connection.string_1 = node.method_9("description");
			value = node.method_9("id");
			if (value != null)
			{
				connection.int_0 = StringIdResolver.ParseInt(value);
			}
			value = node.method_9("interval");
			if (value != null)
			{
				connection.int_1 = StringIdResolver.ParseInt(value);
			}
			value = node.method_9("keepAlive");
			if (value != null && value == "1")
			{
				connection.bool_2 = true;
			}
			value = node.method_9("minRefreshableVersion");
			if (value != null)
			{
				connection.byte_0 = (byte)StringIdResolver.ParseInt(value);
			}
			connection.string_2 = node.method_9("name");
			value = node.method_9("new");
			if (value != null && value == "1")
			{
				connection.bool_3 = true;
			}
			connection.string_3 = node.method_9("odcFile");
			value = node.method_9("onlyUseConnectionFile");
			if (value != null && value == "1")
			{
				connection.bool_4 = true;
			}
			value = node.method_9("reconnectionMethod");
			if (value != null)
			{
				connection.reConnectionMethodType_0 = ConnectionValueParser.ParseReConnectionMethod(StringIdResolver.ParseInt(value));
			}
			value = node.method_9("refreshedVersion");
			if (value != null)
			{
				connection.byte_1 = (byte)StringIdResolver.ParseInt(value);
			}
			value = node.method_9("refreshOnLoad");
			if (value != null && "1" == value)
			{
				connection.bool_5 = true;
			}
			value = node.method_9("saveData");
			if (value != null && "1" == value)
			{
				connection.bool_6 = true;
			}
			value = node.method_9("savePassword");
			if (value != null && "1" == value)
			{
				connection.bool_7 = true;
			}
			connection.string_4 = node.method_9("singleSignOnId");
			connection.string_5 = node.method_9("sourceFile");
			value = node.method_9("type");
			if (value != null)
			{
				connection.connectionDataSourceType_0 = ConnectionValueParser.ParseDataSourceType(StringIdResolver.ParseInt(value));
			}
		}

		private bool IsOlapDatabaseConnection(NodeReference children)
		{
			if (children.Count < 2)
			{
				return false;
			}
			ContainerNode child = null;
			bool hasOlap = false;
			bool hasDb = false;
			foreach (object item in children)
			{
				if (item is ContainerNode)
				{
					child = (ContainerNode)item;
					if (child.LocalName == "olapPr")
					{
						hasOlap = true;
					}
					if (child.LocalName == "dbPr")
					{
						hasDb = true;
					}
				}
			}
			if (hasOlap)
			{
				return hasDb;
			}
			return false;
		}
	}
}
