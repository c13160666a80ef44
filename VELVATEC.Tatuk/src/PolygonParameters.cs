using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Xml.Schema;
using System.Runtime.InteropServices;

namespace VELVATEC.Tatuk
{
	/// <summary>
	/// 	Параметры полигонов
	/// </summary>
	[Serializable]
	[Guid("51C89E6C-90E1-4a4b-B205-9404035FCF84")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComVisible(true)]
	[ProgId("VELVATEC.Tatuk.PolygonParameters")]
	public class PolygonParameters : FeatureParameters, IPolygonParameters, IEquatable<PolygonParameters>, IEquatable<TatukGIS.NDK.TGIS_ParamsArea>
	{
		/// <summary>
		/// Converts to the engine's area parameters object itself, not a copy of it, so changes
		/// made through the result act on this layer's current settings.
		/// </summary>
		public static implicit operator TatukGIS.NDK.TGIS_ParamsArea(PolygonParameters value) { return value.PolygonParams; }

		#region .ctor

		/// <summary>
		/// Конструктор параметров полигонов
		/// </summary>
		/// <param name="parent">Родительский объект</param>
		/// <remarks>
		///    НЕ УДАЛЯТЬ, т.к. вызывается через Reflection
		///    при загрузке из XML-файла
		/// </remarks>
		public PolygonParameters(
			VectorLayerParameters parent)
			: base(parent) { }

		/// <summary>
		/// Конструктор параметров полигонов
		/// </summary>
		/// <param name="info">Данные</param>
		/// <param name="context">Контекст</param>
		/// <remarks>
		///    НЕ УДАЛЯТЬ, т.к. вызывается через Reflection
		///    при загрузке из XML-файла
		/// </remarks>
		protected PolygonParameters(
			SerializationInfo info,
			StreamingContext context)
			: base(info, context) { }

		#endregion
		#region FeatureParameters

		/// <summary>
		/// The base class reads and writes the common feature settings through this same Area
		/// section, so PolygonParams and the inherited properties share one engine object.
		/// </summary>
		protected override TatukGIS.NDK.TGIS_ParamsFeature
			Params => this.Parent.ParamsSection.Area;

		#endregion
		#region Правила отображения полигонов

		/// <summary>
		/// Данные правил отображения полигонов
		/// </summary>
		private TatukGIS.NDK.TGIS_ParamsArea PolygonParams =>
			this.Parent.ParamsSection.Area;

		#endregion
		#region Свойства

		/// <summary>
		/// Контур полигона
		/// </summary>
		[Browsable(false)]
		public String OutlineStyleEx
		{
			get => this.PolygonParams.OutlineStyleEx;
			set
			{
				// The notification is raised only after the engine value has been changed, so
				// listeners read the new value; assigning an equal value raises nothing.
				if (this.PolygonParams.OutlineStyleEx != value)
				{
					this.PolygonParams.OutlineStyleEx = value;
					this.OnPropertyChanged("OutlineStyleEx");
				}
			}
		}

		/// <summary>
		/// Символ заполнения контура полигона
		/// </summary>
		[Browsable(false)]
		public TatukGIS.NDK.TGIS_SymbolAbstract OutlineSymbol
		{
			get => this.PolygonParams.OutlineSymbol;
			set
			{
				// Symbols are compared by reference: assigning a different instance that draws the
				// same way still counts as a change and raises the notification.
				if (!Object.ReferenceEquals(this.PolygonParams.OutlineSymbol, value))
				{
					this.PolygonParams.OutlineSymbol = value;
					this.OnPropertyChanged("OutlineSymbol");
				}
			}
		}

		/// <summary>
		///  Интервал расстановки символа в контуре полигона, pix
		/// </summary>
		[Browsable(false)]
		public int OutlineSymbolGap
		{
			get => this.PolygonParams.OutlineSymbolGap;
			set
			{
				if (this.PolygonParams.OutlineSymbolGap != value)
				{
					this.PolygonParams.OutlineSymbolGap = value;
					this.OnPropertyChanged("OutlineSymbolGap");
				}
			}
		}

		/// <summary>
		/// Угол поворота символа в контуре полигона
		/// </summary>
		[Browsable(false)]
		public double OutlineSymbolRotate
		{
			get => this.PolygonParams.OutlineSymbolRotate;
			set
			{
				// Exact double comparison: any difference, however small, counts as a change and
				// is passed to the engine.
				if (this.PolygonParams.OutlineSymbolRotate != value)
				{
					this.PolygonParams.OutlineSymbolRotate = value;
					this.OnPropertyChanged("OutlineSymbolRotate");
				}
			}
		}

		/// <summary>
		/// Символ заполнения полигона
		/// </summary>
		[Browsable(false)]
		public TatukGIS.NDK.TGIS_SymbolAbstract Symbol
		{
			get => this.PolygonParams.Symbol;
			set
			{
				if (!Object.ReferenceEquals(this.PolygonParams.Symbol, value))
				{
					this.PolygonParams.Symbol = value;
					this.OnPropertyChanged("Symbol");
				}
			}
		}

		/// <summary>
		/// Интервал расстановки символа в полигоне, pix
		/// </summary>
		[Browsable(false)]
		public int SymbolGap
		{
			get => this.PolygonParams.SymbolGap;
			set
			{
				if (this.PolygonParams.SymbolGap != value)
				{
					this.PolygonParams.SymbolGap = value;
					this.OnPropertyChanged("SymbolGap");
				}
			}
		}

		/// <summary>
		/// Поворот символа в полигоне
		/// </summary>
		[Browsable(false)]
		public double SymbolRotate
		{
			get => this.PolygonParams.SymbolRotate;
			set
			{
				if (this.PolygonParams.SymbolRotate != value)
				{
					this.PolygonParams.SymbolRotate = value;
					this.OnPropertyChanged("SymbolRotate");
				}
			}
		}

		/// <summary>
		/// Размер символа в полигоне, pix
		/// </summary>
		[Browsable(false)]
		public int SymbolSize
		{
			get => this.PolygonParams.SymbolSize;
			set
			{
				if (this.PolygonParams.SymbolSize != value)
				{
					this.PolygonParams.SymbolSize = value;
					this.OnPropertyChanged("SymbolSize");
				}
			}
		}

		#endregion
		#region IEquatable<PolygonParameters>

		/// <summary>
		/// Сравнение объектов на равенство
		/// </summary>
		/// <param name="other">Объект для сравнения</param>
		/// <returns>Результат сравнения</returns>
		public bool Equals(PolygonParameters other) => base.Equals((FeatureParameters)other);

		#endregion
		#region IEquatable<TatukGIS.NDK.TGIS_ParamsArea>

		/// <summary>
		/// Сравнение объектов на равенство
		/// </summary>
		/// <param name="other">Объект для сравнения</param>
		/// <returns>Результат сравнения</returns>
		public bool Equals(TatukGIS.NDK.TGIS_ParamsArea other) => base.Equals((TatukGIS.NDK.TGIS_ParamsFeature)other);

		#endregion
		#region IPolygonParameters

		/// <summary>
		/// The interface members forward to the inherited properties, so COM clients and .NET code
		/// go through the same setters and notifications.
		/// </summary>
		Pattern IPolygonParameters.OutlinePattern
		{
			get => this.OutlinePattern;
			set => this.OutlinePattern = value;
		}

		LineStyle IPolygonParameters.OutlineStyle
		{
			get => this.OutlineStyle;
			set => this.OutlineStyle = value;
		}

		Pattern IPolygonParameters.Pattern
		{
			get => this.Pattern;
			set => this.Pattern = value;
		}

		#endregion

	} // PolygonParameters

} // VELVATEC.Tatuk
