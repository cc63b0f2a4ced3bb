using System.Runtime.InteropServices;
using System.Xml;
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using Aras.Diagnostics;

namespace Aras.Client.Controls
{
	[System.Runtime.InteropServices.ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
    [System.Runtime.InteropServices.Guid("501994F8-E526-4205-862E-3D2FB81A8B4D")]
    public class TComboBox : ToolStripComboBox, ITComboBoxComIncoming, IBaseComIncoming
	{
		#region [DEFINE]
		
		internal ToolStripLabel controlLabel;
		#endregion
		
		#region [ATTRIBUTES]
		/// <summary>
		/// Holds the hidden value for each entry in Items, at the same index. Every add, remove and
		/// clear must change both lists together, or values and labels drift apart.
		/// </summary>
		private ArrayList values = new ArrayList();
		#endregion

		// custom separators properties
		private ArrayList _separators;
		private System.Drawing.Drawing2D.DashStyle _separatorStyle;
		private Color _separatorColor;
		private int _separatorWidth;
		private int _separatorMargin;
		private bool _autoAdjustItemHeight;

		#region [METHODS]

		internal TComboBox(XmlElement ComboBoxDef)
		{
			DropDownStyle = ComboBoxStyle.DropDownList;
			FlatStyle = FlatStyle.System;
            AutoSize = false;
			Width = 0;
			#region [Configurar dimens?o]
			//Configure appearance
			Name = ComboBoxDef.GetAttribute("id");
			foreach (XmlElement item in ComboBoxDef.SelectNodes("choiceitem"))
			{
				string name = item.InnerText;

                Items.Add(name);

                // The id attribute comes first, and value is used if id is empty. If both are
                // empty, the value stays null so GetSelectedItem returns the visible label
                // instead.
                string value = item.GetAttribute("id");
                if (string.IsNullOrEmpty(value))
                {
                    value = item.GetAttribute("value");
                    if (string.IsNullOrEmpty(value))
                    {
                        value = null;
                    }
                }
                SizeF size = TextRenderer.MeasureText(name, Font);

                // Widens the combo to the longest label plus the scroll bar thumb height. For
                // example, a 90 px label with a 17 px thumb gives a width of 107.
                if (this.Width <= size.Width + SystemInformation.VerticalScrollBarThumbHeight)
                    this.Width = (int)size.Width + SystemInformation.VerticalScrollBarThumbHeight;
                values.Add(value);
			}
			#endregion

            int itemWidth = Toolbar.StrToInt(ComboBoxDef.GetAttribute("width"));
			// A non-negative width attribute overrides the width measured from the labels.
			if (itemWidth >= 0)
				Width = itemWidth;

			//Default to the first entry
			if (Items.Count > 0)
				SelectedItem = Items[0];

			if (ComboBoxDef.GetAttribute("disabled") == "true")
				Disable();

			// initialize custom drawing properties
			ComboBox.DrawMode = DrawMode.OwnerDrawVariable;
			ComboBox.MaxDropDownItems = 20;
			ComboBox.DrawItem += new DrawItemEventHandler(ComboBox_DrawItem);
			ComboBox.MeasureItem += new MeasureItemEventHandler(ComboBox_MeasureItem);
			_separatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
			_separatorWidth = 1;
			_separatorMargin = 1;
			_autoAdjustItemHeight = false;
			_separatorColor = Color.Red;
			_separators = new ArrayList();
		}
#region Custom drawing

		private void ComboBox_MeasureItem(object sender, MeasureItemEventArgs e)
		{
			// Makes each item taller by the separator width so a line drawn at the top does not
			// overlap the text.
			if (_autoAdjustItemHeight)
			{
			    e.ItemHeight += _separatorWidth;
			}
		}

		private void ComboBox_DrawItem(object sender, DrawItemEventArgs e)
		{
			if(-1 == e.Index) 
			{
				return;
			}

			// determine whether or not a separator has to be drawn
			bool drawSeparator = false;
			for (int i=0; i < _separators.Count; ++i)
			{
				int idx = (int) _separators[i];
				if (e.Index == idx)
				{
					drawSeparator = true;
					break;
				}
			}

			Brush foreBrush = null;
			Brush backBrush = null;
			if (this.Enabled)
			{
				// draw background
				e.DrawBackground();
				if (DrawItemState.Selected == (DrawItemState.Selected & e.State))
				{
					foreBrush = SystemBrushes.HighlightText;
				}
				else
				{
					backBrush = new SolidBrush(e.ForeColor);
					foreBrush = backBrush;
				}
			}
			else
			{
				foreBrush = SystemBrushes.GrayText;
			}
			
			Graphics graphics = e.Graphics;

			// draw item text
			int y;
			// The text starts _separatorWidth - 1 pixels below the item top, leaving room for the
			// line. With the default width of 1 this is the item top itself.
			y = e.Bounds.Location.Y + _separatorWidth - 1;

			// draw separator
			if (drawSeparator && (y > 10))
			{
				// Inverts the item background so the line contrasts with it. For example, a white
				// background (255,255,255) gives a black line (0,0,0).
				_separatorColor = Color.FromArgb(255 - e.BackColor.R, 255 - e.BackColor.G, 255 - e.BackColor.B);
				using (Pen dashPen = new Pen(_separatorColor, _separatorWidth))
				{
					dashPen.DashStyle = _separatorStyle;
					graphics.DrawLine(dashPen, e.Bounds.Location.X + _separatorMargin, y,
					                  e.Bounds.Location.X + e.Bounds.Width - _separatorMargin, y);
				}
				// Moves the text one pixel further down so it does not sit on the separator line.
				++y;
			}

			// draw text
			graphics.DrawString(Items[e.Index].ToString(), e.Font, foreBrush, e.Bounds.Left, y);

			// cleanup
			if (backBrush != null)
			{
				backBrush.Dispose();
			}
		}
#endregion //Custom drawing
		/// <summary>
		/// Retorna o label na posicao indicada pela lista do combo
		/// </summary>
		/// <param name="index">Posicao do item na lista do combo</param>
		/// <returns></returns>
		public string GetItem(int index)
		{
			try
			{
				return Items[index].ToString();
			}
			catch (Exception ex)
			{
				// The error is reported and then rethrown, so the COM caller still receives the
				// failure.
				UnhandledErrorHandler.HandleException(ex);
				throw;
			}
		}

		/// <summary>
		/// Retorna o Nome do combobox (com o ID especificado no MethodDefinition)
		/// </summary>
		/// <returns></returns>
		public string GetId()
		{
			try
			{
				return Name;
			}
			catch (Exception ex)
			{
				UnhandledErrorHandler.HandleException(ex);
				throw;
			}
		}

		/// <summary>
		/// Retorna o numero de opcoes contidas no combo
		/// </summary>
		/// <returns></returns>
		public int GetItemCount()
		{
			try
			{
				return Items.Count;
			} 
			catch (Exception ex)
			{
				UnhandledErrorHandler.HandleException(ex);
				throw;
			}
		}

		/// <summary>
		/// Retorna o label do item selecionado
		/// </summary>
		/// <returns></returns>
		public string GetSelectedItem()
		{
			try
			{
				object obj = values[SelectedIndex];
				if (obj != null) 
				{
					return obj.ToString();
				}
				return SelectedItem.ToString();
			} 
			catch (Exception ex)
			{
				UnhandledErrorHandler.HandleException(ex);
				throw;
			}
		}

		/// <summary>
		/// Adiciona item no final do combobox
		/// </summary>
		/// <param name="id">Id do item que será adicionado</param>
		/// <param name="label">Label do item que será adicionado. Caso não seja especificado utiliza o ID</param>
		public void Add(string id, [Optional]object label)
		{
			try
			{
				values.Add(id);

				SizeF size;
				string labelStr = label as string;
                if (labelStr != null)
                {
                	Items.Add(label);
					size = TextRenderer.MeasureText(labelStr, Font);
                } 
				else
				{
					Items.Add(id);
					size = TextRenderer.MeasureText(id, Font);
				}

                if (Width < size.Width + SystemInformation.VerticalScrollBarThumbHeight)
                    Width = (int)size.Width + SystemInformation.VerticalScrollBarThumbHeight;

				//Default to the first entry
				SelectFirstEntry();
			}
			catch (Exception ex)
			{
				UnhandledErrorHandler.HandleException(ex);
				throw;
			}
		}

		public void AddSeparator()
		{
			try
			{
				if (!_separators.Contains(Items.Count))
				{
					// Stores the index that the next added item will get. The line is therefore
					// drawn at the top of the item added after this call. Contains stops the same
					// index from being stored twice.
					_separators.Add(Items.Count);
				}
			} 
			catch (Exception ex)
			{
				UnhandledErrorHandler.HandleException(ex);
				throw;
			}
		}

		private bool IgnoreSelectedIndexChanged;

		private void SelectFirstEntry()
		{
			if (Items.Count > 0)
			{
				try  
				{
					// Selecting the first entry here must not look like a user choice, so
					// OnSelectedIndexChanged skips the event while this flag is set. The finally
					// block clears the flag even if the selection throws.
					IgnoreSelectedIndexChanged = true;
					// Keeps an existing selection. Only an empty selection is moved to the first
					// entry.
					if (SelectedIndex == -1)
					{
						SelectedItem = Items[0];	
					}
				}
				finally
				{
					IgnoreSelectedIndexChanged = false;
				}
				
			}
		}

		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			if(!IgnoreSelectedIndexChanged)
				base.OnSelectedIndexChanged(e);
		}

		/// <summary>
		/// Remove a opção especificada pelo label <paramref name="name"/> do combobox
		/// </summary>
		/// <param name="name"></param>
		public void Remove(string name)
		{
			try
			{
				try
				{
					// Items.Remove drops the first matching label, which is the same index IndexOf
					// returns, so values loses the matching entry. Separators below it move up one.
					int index = Items.IndexOf(name);
					if(index!=-1) {
						Items.Remove(name);
						values.RemoveAt(index);
						for (int i = 0; i < _separators.Count; ++i)
							if ((int) _separators[i] > index)
								_separators[i] = (int) _separators[i] - 1;
					}
				}
				catch(ArgumentOutOfRangeException aore)
				{
					Console.Error.WriteLine(aore.Message);
				}
				finally
				{
					// This runs on every call: the selection goes back to the first entry. When no
					// entries are left, the combo is hidden and its width is set to 0.
					if(Items.Count != 0) 
						SelectedItem=Items[0]; 
					else
					{
						Visible=false;
						Width=0;
					}
				}
			}
			catch (Exception ex)
			{
				UnhandledErrorHandler.HandleException(ex);
				throw;
			}
		}

		/// <summary>
		/// Remove todas as opções do combobox
		/// </summary>
		public void RemoveAll()
		{
			try
			{
				Items.Clear();
				values.Clear();
				// All three lists are cleared together so the stored separator indexes do not
				// point at items added later.
				_separators.Clear();
			}
			catch (Exception ex)
			{
				UnhandledErrorHandler.HandleException(ex);
				throw;
			}
		}

		/// <summary>
		/// Retorna o index do item selecionado no combo
		/// </summary>
		/// <returns></returns>
		public int GetSelectedIndex()
		{
			try
			{
				return SelectedIndex;
			}
			catch (Exception ex)
			{
				UnhandledErrorHandler.HandleException(ex);
				throw;
			}
		}

		/// <summary>
		/// Ativa ou desativa o componente caso a variável booleana seja true ou false respectivamente
		/// </summary>
		/// <param name="flag"></param>
		public void SetEnabled(bool flag)
		{
			try
			{
				this.Enabled = flag;
			}
			catch (Exception e)
			{
				UnhandledErrorHandler.HandleException(e);
				throw;
			}
		}

		/// <summary>
		/// Seta o item selecionado no combo especificando o <paramref name="id"/> do item. (O iD do item é definido no MethodDefinition .xml que cria a toolbar)
		/// </summary>
		/// <param name="id"></param>
		public void SetSelected(string id)
		{
			try
			{
				// Looks for a matching label first and then a matching value. If both miss, the
				// current selection stays as it is.
				int index = Items.IndexOf(id);
				if (index == -1)
				{
					index = values.IndexOf(id);
				}
				
				if (index != -1)
					SelectedItem = Items[index];
			}
			catch (Exception e)
			{
				UnhandledErrorHandler.HandleException(e);
				throw;
			}
		}

		/// <summary>
		/// Ativa o campo
		/// </summary>
		public void Enable()
		{
			try
			{
				Enabled = true;
				if (controlLabel != null)
					controlLabel.Enabled = true;
			}
			catch (Exception ex)
			{
				UnhandledErrorHandler.HandleException(ex);
				throw;
			}
		}

		/// <summary>
		/// Desativa o campo
		/// </summary>
		public void Disable()
		{
			try
			{
				Enabled = false;
				if (controlLabel != null)
					controlLabel.Enabled = false;
			}
			catch (Exception ex)
			{
				UnhandledErrorHandler.HandleException(ex);
				throw;
			}
		}
		#endregion
	}
}
