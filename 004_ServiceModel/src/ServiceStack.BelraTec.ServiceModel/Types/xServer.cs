/*
 * Declares plain data shapes for reachability, isochrone, geometry, toll-cost and tour-scheduling
 * requests and results, and no member computes anything: each property only stores and returns
 * what was assigned. Option classes such as ReachableObjectsOptions, IsochroneOptions and
 * CountryInfoOptions carry request settings. Reach, Isochrone, TourPointResult, TourEvent and
 * TourSummary carry results whose nested arrays link them to UniqueGeoID, RouteInfo and the
 * geometry types. Geometry comes in pairs, where each class derived from EncodedGeometry wraps one
 * matching Plain class derived from PlainGeometryBase. No state is shared between instances and no
 * call order is needed; unset references and nullable values read as null, other values as zero or
 * false.
 */
namespace Pelrovia.EM.ServiceModel.Types.xServer
{
	using Pelrovia.EM.Common.Dto.xServer;
	using System;

	/// <summary>
	/// boundingBoxCount is nullable, so an unset count stays null and can be told apart from an
	/// explicit 0, while the enum-typed linkType and routingDirection read as their zero member
	/// when never assigned.
	/// </summary>
	public class ReachableObjectsOptions
	{
		/// <summary>
		/// Null and an empty array are both possible here, and nothing in this class converts one
		/// into the other.
		/// </summary>
		public ReachableObjectDescr[] additionalObjects { get; set; }
		public ExpansionDescription expansionDesc { get; set; }
		public int? boundingBoxCount { get; set; }
		public string geodatasourceLayer { get; set; }
		public LinkType linkType { get; set; }
		public RoutingDirectionType routingDirection { get; set; }
	}

	/// <summary>
	/// Shared by ReachableObjectsOptions and IsochroneOptions, so a change to this shape affects
	/// both requests; IsochroneInfo carries a single int horizon of the same type as the entries in
	/// horizons.
	/// </summary>
	public class ExpansionDescription
	{
		public int[] horizons { get; set; }
		public ExpansionType expansionType { get; set; }
	}

	/// <summary>
	/// Each ReachInfo pairs a branch node ID with route details and a reachable flag; reachable
	/// defaults to false, so an entry built without setting it reads as not reachable.
	/// </summary>
	public class Reach
	{
		public ReachInfo[] reachInfo { get; set; }
		public string additional { get; set; }
	}

	public class ReachInfo
	{
		public UniqueGeoID branchNode { get; set; }
		public RouteInfo routeInfo { get; set; }
		public bool reachable { get; set; }
	}

	public class Isochrone
	{
		public IsochroneInfo[] isochrones { get; set; }
		public string additional { get; set; }
	}

	public class IsochroneInfo
	{
		/// <summary>
		/// isoSegments holds one IsochroneSegment object, not an array; the multiplicity lives in
		/// that segment's segmentID array.
		/// </summary>
		public IsochroneSegment isoSegments { get; set; }
		/// <summary>
		/// Typed as LineString, so this property only accepts the line-string wrapper, not a
		/// Polygon or MultiPolygon.
		/// </summary>
		public LineString polys { get; set; }
		public int horizon { get; set; }
	}

	/// <summary>
	/// The four int values have no range checks, so negative or zero values are stored exactly as
	/// given, and direction reads as false when unset.
	/// </summary>
	public class IsochroneSegment
	{
		public UniqueGeoID[] segmentID { get; set; }
		public bool direction { get; set; }
		public int distOnSgm { get; set; }
		public int kumulDist { get; set; }
		public int kumulTime { get; set; }
		public int timeOnSgm { get; set; }
	}

	/// <summary>
	/// Each Encoded/Plain pair follows this pattern: the outer class adds one property holding its
	/// Plain counterpart, and that property is null until assigned.
	/// </summary>
	public class LineString : EncodedGeometry
	{
		public PlainLineString lineString { get; set; }
	}

	public class PlainLineString : PlainGeometryBase
	{
		public PlainPoint[] points { get; set; }
	}

	public class KML
	{
		public string[] placemarks { get; set; }
		public string kml { get; set; }
	}

	public class GeometryCollection : EncodedGeometry
	{
		public PlainGeometryCollection geometryCollection { get; set; }
	}

	/// <summary>
	/// Because geometries is typed as PlainGeometryBase, it can hold any Plain class in this
	/// namespace, including another PlainGeometryCollection, so collections can nest and a reader
	/// must check each entry's runtime type.
	/// </summary>
	public class PlainGeometryCollection : PlainGeometryBase
	{
		public PlainGeometryBase[] geometries { get; set; }
	}

	public class MultiPolygon : EncodedGeometry
	{
		public PlainMultiPolygon multiPolygon { get; set; }
	}

	public class PlainMultiPolygon : PlainGeometryBase
	{
		public PlainPolygon[] polygons { get; set; }
	}

	/// <summary>
	/// The class keeps its rings in the given array order and applies no rule on their count or
	/// order.
	/// </summary>
	public class PlainPolygon : PlainGeometryBase
	{
		public PlainLinearRing[] linearRings { get; set; }
	}

	/// <summary>
	/// Same shape as PlainLineString and PlainMultiPoint (a points array), but a separate type, so
	/// instances of these classes cannot be swapped for one another in code.
	/// </summary>
	public class PlainLinearRing : PlainGeometryBase
	{
		public PlainPoint[] points { get; set; }
	}

	public class MultiLineString : EncodedGeometry
	{
		public PlainMultiLineString multiLineString { get; set; }
	}

	public class PlainMultiLineString : PlainGeometryBase
	{
		public PlainLineString[] lineStrings { get; set; }
	}

	public class MultiPoint : EncodedGeometry
	{
		public PlainMultiPoint multiPoint { get; set; }
	}

	public class PlainMultiPoint : PlainGeometryBase
	{
		public PlainPoint[] points { get; set; }
	}

	public class Polygon : EncodedGeometry
	{
		public PlainPolygon polygon { get; set; }
	}

	public class LinearRing : EncodedGeometry
	{
		public PlainLinearRing linearRing { get; set; }
	}

	/// <summary>
	/// Its expansionDesc uses the same ExpansionDescription type as ReachableObjectsOptions; the
	/// two enum settings default to their zero member when not assigned.
	/// </summary>
	public class IsochroneOptions
	{
		public ExpansionDescription expansionDesc { get; set; }
		public IsochroneDetail isoDetail { get; set; }
		public PolygonCalculationMode polygonCalculationMode { get; set; }
	}

	/// <summary>
	/// Written with explicit backing fields, but each property only reads or writes its field, so
	/// it behaves exactly like an auto-property.
	/// </summary>
	public class TollScenario
	{

		private int iuCodeField;

		private int scenarioIdField;

		public int iuCode
		{
			get
			{
				return this.iuCodeField;
			}
			set
			{
				this.iuCodeField = value;
			}
		}

		public int scenarioId
		{
			get
			{
				return this.scenarioIdField;
			}
			set
			{
				this.scenarioIdField = value;
			}
		}
	}

	/// <summary>
	/// Mixes bool and bool? settings: the plain bools always read as false when never assigned,
	/// while the nullable ones stay null, letting a consumer tell "not set" apart from an explicit
	/// false.
	/// </summary>
	public class CountryInfoOptions
	{

		/// <summary>
		/// Both arrays start null and are stored by reference, so later changes to an array
		/// assigned here show through this object.
		/// </summary>
		private int[] reductionIDsField;

		private TollScenario[] tollScenariosField;

		private bool allEuroField;

		private bool calculatePartTollCostsField;

		private bool? costsPercentageToPassOnField;

		private bool? currencyDescriptionField;

		private bool detailedTollCostsField;

		private bool? namedTollField;

		/// <summary>
		/// DateTimeOffset keeps the offset along with the moment, and null means no date was given.
		/// </summary>
		private DateTimeOffset? tollDateField;

		private bool? tollTotalsField;

		private bool? waypointIndexInTollCostInfoField;

		public int[] reductionIDs
		{
			get
			{
				return this.reductionIDsField;
			}
			set
			{
				this.reductionIDsField = value;
			}
		}

		public TollScenario[] tollScenarios
		{
			get
			{
				return this.tollScenariosField;
			}
			set
			{
				this.tollScenariosField = value;
			}
		}

		public bool allEuro
		{
			get
			{
				return this.allEuroField;
			}
			set
			{
				this.allEuroField = value;
			}
		}

		public bool calculatePartTollCosts
		{
			get
			{
				return this.calculatePartTollCostsField;
			}
			set
			{
				this.calculatePartTollCostsField = value;
			}
		}

		public bool? costsPercentageToPassOn
		{
			get
			{
				return this.costsPercentageToPassOnField;
			}
			set
			{
				this.costsPercentageToPassOnField = value;
			}
		}

		public bool? currencyDescription
		{
			get
			{
				return this.currencyDescriptionField;
			}
			set
			{
				this.currencyDescriptionField = value;
			}
		}

		public bool detailedTollCosts
		{
			get
			{
				return this.detailedTollCostsField;
			}
			set
			{
				this.detailedTollCostsField = value;
			}
		}

		public bool? namedToll
		{
			get
			{
				return this.namedTollField;
			}
			set
			{
				this.namedTollField = value;
			}
		}

		public DateTimeOffset? tollDate
		{
			get
			{
				return this.tollDateField;
			}
			set
			{
				this.tollDateField = value;
			}
		}

		public bool? tollTotals
		{
			get
			{
				return this.tollTotalsField;
			}
			set
			{
				this.tollTotalsField = value;
			}
		}

		public bool? waypointIndexInTollCostInfo
		{
			get
			{
				return this.waypointIndexInTollCostInfoField;
			}
			set
			{
				this.waypointIndexInTollCostInfoField = value;
			}
		}
	}

	/// <summary>
	/// Inherits every toll setting from CountryInfoOptions, so an instance can be used wherever the
	/// base type is expected, with vehicle options added on top.
	/// </summary>
	public class CountryInfoVehicleOptions : CountryInfoOptions
	{

		private VehicleOption[] optionsField;

		public VehicleOption[] options
		{
			get
			{
				return this.optionsField;
			}
			set
			{
				this.optionsField = value;
			}
		}
	}

	/// <summary>
	/// value is a string whatever parameter is chosen, so any conversion to numbers or other types
	/// is left to the code reading it.
	/// </summary>
	public class VehicleOption
	{

		private VehicleParameter parameterField;

		private string valueField;

		public VehicleParameter parameter
		{
			get
			{
				return this.parameterField;
			}
			set
			{
				this.parameterField = value;
			}
		}

		public string value
		{
			get
			{
				return this.valueField;
			}
			set
			{
				this.valueField = value;
			}
		}
	}

	/// <summary>
	/// Times here are nullable DateTimeOffset values, unlike the int times in TourPoint, so a
	/// missing time reads as null rather than 0.
	/// </summary>
	public class TourPointResult
	{
		private RecreationPeriods recreationPeriodsAtTourPointField;

		private RecreationPeriods recreationPeriodsOnRoadField;

		private DateTimeOffset? arrivalTimeField;

		private DateTimeOffset? departureTimeField;

		private DateTimeOffset? endServiceTimeField;

		/// <summary>
		/// Unlike the nullable times around it, this is a plain int and reads as 0 when unset.
		/// </summary>
		private int genuineWaitingPeriodField;

		private DateTimeOffset? startServiceTimeField;

		private int stationIndexField;

		private string sCEMIDField;

		/// <summary>
		/// Both RecreationPeriods properties store references; assigning one instance to both makes
		/// them share it, so a change through one shows through the other.
		/// </summary>
		public RecreationPeriods recreationPeriodsAtTourPoint
		{
			get
			{
				return this.recreationPeriodsAtTourPointField;
			}
			set
			{
				this.recreationPeriodsAtTourPointField = value;
			}
		}

		public RecreationPeriods recreationPeriodsOnRoad
		{
			get
			{
				return this.recreationPeriodsOnRoadField;
			}
			set
			{
				this.recreationPeriodsOnRoadField = value;
			}
		}

		public DateTimeOffset? arrivalTime
		{
			get
			{
				return this.arrivalTimeField;
			}
			set
			{
				this.arrivalTimeField = value;
			}
		}

		public DateTimeOffset? departureTime
		{
			get
			{
				return this.departureTimeField;
			}
			set
			{
				this.departureTimeField = value;
			}
		}

		public DateTimeOffset? endServiceTime
		{
			get
			{
				return this.endServiceTimeField;
			}
			set
			{
				this.endServiceTimeField = value;
			}
		}

		public int genuineWaitingPeriod
		{
			get
			{
				return this.genuineWaitingPeriodField;
			}
			set
			{
				this.genuineWaitingPeriodField = value;
			}
		}

		public DateTimeOffset? startServiceTime
		{
			get
			{
				return this.startServiceTimeField;
			}
			set
			{
				this.startServiceTimeField = value;
			}
		}

		public int stationIndex
		{
			get
			{
				return this.stationIndexField;
			}
			set
			{
				this.stationIndexField = value;
			}
		}

		public string SCEMID
		{
			get
			{
				return this.sCEMIDField;
			}
			set
			{
				this.sCEMIDField = value;
			}
		}
	}

	/// <summary>
	/// The three periods are plain ints with no checks, defaulting to 0.
	/// </summary>
	public class RecreationPeriods
	{

		private int breakPeriodField;

		private int dailyRestPeriodField;

		private int weeklyRestPeriodField;

		public int breakPeriod
		{
			get
			{
				return this.breakPeriodField;
			}
			set
			{
				this.breakPeriodField = value;
			}
		}

		public int dailyRestPeriod
		{
			get
			{
				return this.dailyRestPeriodField;
			}
			set
			{
				this.dailyRestPeriodField = value;
			}
		}

		public int weeklyRestPeriod
		{
			get
			{
				return this.weeklyRestPeriodField;
			}
			set
			{
				this.weeklyRestPeriodField = value;
			}
		}
	}

	/// <summary>
	/// segmentIndex and tourPointIndex default to 0, so an unset index cannot be told apart from
	/// the first position.
	/// </summary>
	public class TourEvent
	{

		/// <summary>
		/// descriptions and violations start null and are stored by reference, not copied.
		/// </summary>
		private string[] descriptionsField;

		private string[] violationsField;

		private int periodField;

		private int segmentIndexField;

		private DateTimeOffset? startTimeField;

		private int tourPointIndexField;

		public string[] descriptions
		{
			get
			{
				return this.descriptionsField;
			}
			set
			{
				this.descriptionsField = value;
			}
		}

		public string[] violations
		{
			get
			{
				return this.violationsField;
			}
			set
			{
				this.violationsField = value;
			}
		}

		public int period
		{
			get
			{
				return this.periodField;
			}
			set
			{
				this.periodField = value;
			}
		}

		public int segmentIndex
		{
			get
			{
				return this.segmentIndexField;
			}
			set
			{
				this.segmentIndexField = value;
			}
		}

		public DateTimeOffset? startTime
		{
			get
			{
				return this.startTimeField;
			}
			set
			{
				this.startTimeField = value;
			}
		}

		public int tourPointIndex
		{
			get
			{
				return this.tourPointIndexField;
			}
			set
			{
				this.tourPointIndexField = value;
			}
		}
	}

	/// <summary>
	/// The four remaining values are int? while the other periods are int, so only those four can
	/// say "no value" through null; the rest read as 0 when unset.
	/// </summary>
	public class TourSummary
	{

		private int drivingPeriodField;

		private int earlinessField;

		private int idlePeriodField;

		/// <summary>
		/// A nullable DateTimeOffset, so a missing value reads as null instead of a default date.
		/// </summary>
		private DateTimeOffset? latestTourStartField;

		private int? remainingBreakPeriodField;

		private int? remainingDrivingTimeBeforeNextBreakField;

		private int? remainingShiftPeriodField;

		private int? remainingWorkingHoursDuringShiftField;

		private int servicePeriodField;

		private int totalPeriodField;

		private int waitingPeriodField;

		public int drivingPeriod
		{
			get
			{
				return this.drivingPeriodField;
			}
			set
			{
				this.drivingPeriodField = value;
			}
		}

		public int earliness
		{
			get
			{
				return this.earlinessField;
			}
			set
			{
				this.earlinessField = value;
			}
		}

		public int idlePeriod
		{
			get
			{
				return this.idlePeriodField;
			}
			set
			{
				this.idlePeriodField = value;
			}
		}

		public DateTimeOffset? latestTourStart
		{
			get
			{
				return this.latestTourStartField;
			}
			set
			{
				this.latestTourStartField = value;
			}
		}

		public int? remainingBreakPeriod
		{
			get
			{
				return this.remainingBreakPeriodField;
			}
			set
			{
				this.remainingBreakPeriodField = value;
			}
		}

		public int? remainingDrivingTimeBeforeNextBreak
		{
			get
			{
				return this.remainingDrivingTimeBeforeNextBreakField;
			}
			set
			{
				this.remainingDrivingTimeBeforeNextBreakField = value;
			}
		}

		public int? remainingShiftPeriod
		{
			get
			{
				return this.remainingShiftPeriodField;
			}
			set
			{
				this.remainingShiftPeriodField = value;
			}
		}

		public int? remainingWorkingHoursDuringShift
		{
			get
			{
				return this.remainingWorkingHoursDuringShiftField;
			}
			set
			{
				this.remainingWorkingHoursDuringShiftField = value;
			}
		}

		public int servicePeriod
		{
			get
			{
				return this.servicePeriodField;
			}
			set
			{
				this.servicePeriodField = value;
			}
		}

		public int totalPeriod
		{
			get
			{
				return this.totalPeriodField;
			}
			set
			{
				this.totalPeriodField = value;
			}
		}

		public int waitingPeriod
		{
			get
			{
				return this.waitingPeriodField;
			}
			set
			{
				this.waitingPeriodField = value;
			}
		}
	}

	/// <summary>
	/// Times here are ints rather than DateTimeOffset, so converting between TourPoint and
	/// TourPointResult needs an explicit mapping, and the index property is named stationIdx here
	/// but stationIndex there.
	/// </summary>
	public class TourPoint
	{

		private int arrivalTimeField;

		private int departureTimeField;

		private int endOfServiceField;

		/// <summary>
		/// Both violation flags default to false, so a TourPoint built without setting them reads
		/// as having no violation.
		/// </summary>
		private bool serviceViolationField;

		private int startOfServiceField;

		private int stationIdxField;

		private bool timeWindowViolationField;

		public int arrivalTime
		{
			get
			{
				return this.arrivalTimeField;
			}
			set
			{
				this.arrivalTimeField = value;
			}
		}

		public int departureTime
		{
			get
			{
				return this.departureTimeField;
			}
			set
			{
				this.departureTimeField = value;
			}
		}

		public int endOfService
		{
			get
			{
				return this.endOfServiceField;
			}
			set
			{
				this.endOfServiceField = value;
			}
		}

		public bool serviceViolation
		{
			get
			{
				return this.serviceViolationField;
			}
			set
			{
				this.serviceViolationField = value;
			}
		}

		public int startOfService
		{
			get
			{
				return this.startOfServiceField;
			}
			set
			{
				this.startOfServiceField = value;
			}
		}

		public int stationIdx
		{
			get
			{
				return this.stationIdxField;
			}
			set
			{
				this.stationIdxField = value;
			}
		}

		public bool timeWindowViolation
		{
			get
			{
				return this.timeWindowViolationField;
			}
			set
			{
				this.timeWindowViolationField = value;
			}
		}
	}
}
