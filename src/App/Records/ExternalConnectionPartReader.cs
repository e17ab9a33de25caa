/*
 * Reads an XML part that lists external data connections and adds one connection object per
 * element child of its root to the workbook's DataConnections collection. The constructor keeps
 * the load context, its workbook and the part name, and Read must be called to supply the part
 * before anything is read. For each connection element, the child elements dbPr, olapPr, textPr
 * and webPr decide which connection type is built. The matching property reader fills that object,
 * and parameters go into its collection. The common attributes and the element's full markup are
 * then stored, and the connection is added. An element with none of those type children still
 * yields a GenericConnection.
 */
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
		/// <summary>
		/// Assigned only by Read, so ReadConnections depends on Read having stored the part first.
		/// </summary>
		private XmlPart part;

		internal ExternalConnectionPartReader(LoadContext context, string name)
		{
			this.loadContext = context;
			this.workbook = context.workbook;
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
			// A part without a root element adds nothing and leaves the collection untouched.
			if (root == null)
			{
				return;
			}
			ExternalConnectionCollection connections = this.workbook.DataConnections;
			connections.string_0 = root.GetAttribute("");
			// Text and other non-element nodes fail the type check and are skipped, so only
			// element children become connections.
			foreach (object item in root.GetChildren())
			{
				if (item is ContainerNode)
				{
					ContainerNode connectionNode = (ContainerNode)item;
					ExternalConnection connection = null;
					NodeReference children = connectionNode.GetChildren();
					ContainerNode child = null;
					// Children are handled in document order, and each type element assigns a new
					// object. For example, dbPr followed by textPr ends as a
					// PlainExternalConnection, and the database fields read earlier are not
					// carried over.
					foreach (object childItem in children)
					{
						if (childItem is ContainerNode)
						{
							child = (ContainerNode)childItem;
							if (child.LocalName == "dbPr")
							{
								// When the same element holds both dbPr and olapPr, a
								// DatabaseConnectionVariant is built instead, and the next call
								// still reads it as a DBConnection.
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
									// If an earlier dbPr already built the variant, it is reused
									// so that database and OLAP properties land on one object.
									// Otherwise a new variant is created here.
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
												// Parameters are added to the connection built by an
												// earlier sibling, so this relies on the type
												// element coming before the parameters element.
												this.ReadParameters(connection.Parameters, child);
											}
											else
											{
												// extLst markup is kept separately only when a
												// connection already exists. It is still part of
												// connectionXml captured below in either case.
												if (child.LocalName == "extLst" && connection != null)
												{
													connection.extensionListXml = child.ToMarkup();
												}
											}
										}
									}
								}
							}
						}
					}
					// Both branches store the shared attributes and the full element markup, then
					// add the object; only the created type differs.
					if (connection != null)
					{
						this.ReadConnectionAttributes(connection, connectionNode);
						connection.connectionXml = connectionNode.ToMarkup();
						connections.AddConnection(connection);
					}
					else
					{
						connection = new GenericConnection();
						this.ReadConnectionAttributes(connection, connectionNode);
						connection.connectionXml = connectionNode.ToMarkup();
						connections.AddConnection(connection);
					}
				}
			}
		}

		/// <summary>
		/// commandType is parsed as an integer and then mapped to an enum value. The other three
		/// attributes are copied as they are and become null when absent.
		/// </summary>
		private void ReadDbProperties(DBConnection dbConnection, ContainerNode node)
		{
			string value = node.GetAttribute("commandType");
			if (value != null)
			{
				dbConnection.CommandTypeValue = ConnectionValueParser.ParseOleDbCommandType(StringIdResolver.ParseInt(value));
			}
			dbConnection.CommandText = node.GetAttribute("command");
			dbConnection.ConnectionInfoText = node.GetAttribute("connection");
			dbConnection.CommandSource = node.GetAttribute("serverCommand");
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

		/// <summary>
		/// Builds one ConnectionParameter per element child and adds it to the collection before
		/// filling it.
		/// </summary>
		private void ReadParameters(ConnectionParameterCollection parameters, ContainerNode node)
		{
			if (node == null)
			{
				return;
			}
			ContainerNode parameterNode = null;
			string value;
			foreach (object item in node.GetChildren())
			{
				if (item is ContainerNode)
				{
					parameterNode = (ContainerNode)item;
					ConnectionParameter parameter = new ConnectionParameter();
					parameters.AddParameter(parameter);
					// boolean is true only for exactly "1", and any other present value gives
					// false.
					value = parameterNode.GetAttribute("boolean");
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
					parameter.CellReferenceText = parameterNode.GetAttribute("cell");
					// ParameterValue can be set by boolean, double, integer and string in that
					// order, so the last one present wins. For example, integer="5" with
					// string="x" leaves "x".
					value = parameterNode.GetAttribute("double");
					if (value != null)
					{
						parameter.ParameterValue = StringIdResolver.ToDouble(value);
					}
					value = parameterNode.GetAttribute("integer");
					if (value != null)
					{
						parameter.ParameterValue = StringIdResolver.ParseInt(value);
					}
					parameter.NameText = parameterNode.GetAttribute("name");
					value = parameterNode.GetAttribute("parameterType");
					if (value != null)
					{
						parameter.ParameterKind = ConnectionValueParser.ParseParameterType(value);
					}
					parameter.PromptText = parameterNode.GetAttribute("prompt");
					value = parameterNode.GetAttribute("refreshOnChange");
					// Only the value "1" turns the flag on, and absence or any other value leaves
					// it unchanged.
					if (value != null && value == "1")
					{
						parameter.RefreshOnChangeFlag = true;
					}
					value = parameterNode.GetAttribute("sqlType");
					if (value != null)
					{
						parameter.SqlDataKind = ConnectionValueParser.ParseSqlDataType(StringIdResolver.ParseInt(value));
					}
					value = parameterNode.GetAttribute("string");
					if (value != null)
					{
						parameter.ParameterValue = value;
					}
				}
			}
		}

		/// <summary>
		/// Copies the attributes shared by every connection type. Flags are set only when the
		/// attribute is exactly "1", and numeric attributes go through StringIdResolver.ParseInt
		/// before any enum mapping. Absent attributes leave numeric and flag fields unchanged, but
		/// the text fields become null.
		/// </summary>
		private void ReadConnectionAttributes(ExternalConnection connection, ContainerNode node)
		{
			string value = node.GetAttribute("background");
			if (value != null && value == "1")
			{
				connection.backgroundRefresh = true;
			}
			value = node.GetAttribute("credentials");
			if (value != null)
			{
				connection.credentials = ConnectionValueParser.ParseCredentialsMethod(value);
			}
			value = node.GetAttribute("deleted");
			if (value != null && value == "1")
			{
				connection.isDeleted = true;
			}
			connection.connectionDescription = node.GetAttribute("description");
			value = node.GetAttribute("id");
			if (value != null)
			{
				connection.connectionId = StringIdResolver.ParseInt(value);
			}
			value = node.GetAttribute("interval");
			if (value != null)
			{
				connection.refreshInterval = StringIdResolver.ParseInt(value);
			}
			value = node.GetAttribute("keepAlive");
			if (value != null && value == "1")
			{
				connection.keepAlive = true;
			}
			value = node.GetAttribute("minRefreshableVersion");
			if (value != null)
			{
				// The parsed integer is narrowed to a byte with a plain cast.
				connection.minRefreshableVersion = (byte)StringIdResolver.ParseInt(value);
			}
			connection.name = node.GetAttribute("name");
			value = node.GetAttribute("new");
			if (value != null && value == "1")
			{
				connection.isNew = true;
			}
			connection.odcFile = node.GetAttribute("odcFile");
			value = node.GetAttribute("onlyUseConnectionFile");
			if (value != null && value == "1")
			{
				connection.onlyUseConnectionFile = true;
			}
			value = node.GetAttribute("reconnectionMethod");
			if (value != null)
			{
				connection.reConnectionMethod = ConnectionValueParser.ParseReConnectionMethod(StringIdResolver.ParseInt(value));
			}
			value = node.GetAttribute("refreshedVersion");
			if (value != null)
			{
				// Narrowed to a byte the same way as minRefreshableVersion.
				connection.refreshedVersion = (byte)StringIdResolver.ParseInt(value);
			}
			value = node.GetAttribute("refreshOnLoad");
			if (value != null && "1" == value)
			{
				connection.refreshOnLoad = true;
			}
			value = node.GetAttribute("saveData");
			if (value != null && "1" == value)
			{
				connection.saveData = true;
			}
			value = node.GetAttribute("savePassword");
			if (value != null && "1" == value)
			{
				connection.savePassword = true;
			}
			connection.ssoId = node.GetAttribute("singleSignOnId");
			connection.sourceFile = node.GetAttribute("sourceFile");
			value = node.GetAttribute("type");
			if (value != null)
			{
				connection.dataSourceType = ConnectionValueParser.ParseDataSourceType(StringIdResolver.ParseInt(value));
			}
		}

		/// <summary>
		/// Scans the whole child list so the choice does not depend on whether olapPr comes before
		/// or after dbPr.
		/// </summary>
		private bool IsOlapDatabaseConnection(NodeReference children)
		{
			// With fewer than two children, both type elements cannot be present, so the scan is
			// skipped.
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
			// The result is true only when both olapPr and dbPr were seen, and olapPr alone gives
			// false.
			if (hasOlap)
			{
				return hasDb;
			}
			return false;
		}
	}
}
