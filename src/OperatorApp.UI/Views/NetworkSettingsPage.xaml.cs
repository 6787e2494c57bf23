/*
 * Code-behind for a page that draws two SkiaSharp diagrams from the bound view model's network
 * parameters and forwards period and date picker changes to that view model's commands. The
 * constructor binds the view model and hooks the period picker. It also subscribes to property
 * changes so that a new NetworkParams redraws both canvases, and it loads an embedded PNG used as
 * the background of the PQ diagram. PQDiagramPaint draws that image with a single angle arrow, and
 * IUDiagramPaint draws reference circles with per-phase voltage and current arrows; both draw
 * their arrows through drawArrowVector.
 */
using OperatorApp.Core.Extensions;
using OperatorApp.Core.Models.NetworkSettings;
using OperatorApp.UI.Controls;
using OperatorApp.UI.ViewModels;
using SkiaSharp;
using SkiaSharp.Views.Maui;
using SkiaSharp.Views.Maui.Controls;
using System.Reflection;

namespace OperatorApp.UI.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class NetworkSettingsPage : BaseContentPage
{
	/// <summary>
	/// Decoded background for PQDiagramPaint; it stays null when the resource lookup or decode
	/// throws, and the diagram then draws only its arrow.
	/// </summary>
	private SKBitmap PQVectorBitmqap = null;
	public NetworkSettingsPage(NetworkSettingsPageViewModel viewModel)
	{
		// networkModel reads BindingContext, so it is set first and every handler that runs later
		// sees the view model.
		BindingContext = viewModel;
		InitializeComponent();
		// The period picker lives in the PeriodSelectTemplate; its choice goes through the view
		// model's ChangePeriodTypeCommand, and each rebuild of the parameters redraws the diagrams.
		if (PickerPeriodList != null)
			PickerPeriodList.SelectedIndexChanged += OnSelectedPeriodIndexChanged;
		// Only a change of NetworkParams triggers a redraw; every other property change leaves
		// both canvases as they are.
		viewModel.PropertyChanged += (s, e) =>
		{
			if (e.PropertyName == nameof(NetworkSettingsPageViewModel.NetworkParams))
				DiagrammInvalidate();
		};

		// The assembly is searched among those already loaded; if none matches, resourcesAssemebly
		// is null and the call inside the try throws, which leaves the bitmap null.
		Assembly resourcesAssemebly = AppDomain.CurrentDomain.GetAssemblies().Where(b => b.GetName().Name == "OperatorApp.Resources").FirstOrDefault();
		try
		{
			using (var stream = resourcesAssemebly.GetManifestResourceStream($"OperatorApp.Resources.Resources.s_vector_diagram.png"))
			{
				PQVectorBitmqap = SKBitmap.Decode(stream);
			}
		}
		catch (Exception Exp)
		{
			_ = Exp.Message;
		}
	}

	private NetworkSettingsPageViewModel networkModel => BindingContext as NetworkSettingsPageViewModel;
	/// <summary>
	/// Looked up by StyleId on every read by walking the visual tree under PeriodSelectView, so it
	/// is null until that template's content exists.
	/// </summary>
	private Picker PickerPeriodList => PeriodSelectView?.GetVisualTreeDescendants().OfType<Picker>().FirstOrDefault(p => p.StyleId == "PickerPeriodList");
	private void PickerViewOnTapped(object sender, EventArgs e)
	{
	}
	private void PickerPeriodViewOnTapped(object sender, EventArgs e)
	{
		// Focus is queued on the main thread rather than called inline, so it runs after this tap
		// handler has returned.
		MainThread.BeginInvokeOnMainThread(() => PickerPeriodList?.Focus());
	}

	private void PickerOnSelectedIndexChanged(object sender, EventArgs e)
	{
	}
	/// <summary>
	/// Passes the picker's index to ChangePeriodTypeCommand; index -1 (nothing selected) is
	/// ignored.
	/// </summary>
	private void OnSelectedPeriodIndexChanged(object sender, EventArgs e)
	{
		if (PickerPeriodList != null && PickerPeriodList.SelectedIndex != -1)
		{
			if (networkModel?.ChangePeriodTypeCommand != null)
			{
				networkModel?.ChangePeriodTypeCommand(PickerPeriodList.SelectedIndex);
			}
		}
	}
	/// <summary>
	/// A date change calls ChangePeriodCommand only while the period picker sits at index 5; at any
	/// other index, or with no picker, nothing happens.
	/// </summary>
	private void OnDateSelected(object sender, DateChangedEventArgs args)
	{
		if (PickerPeriodList != null && PickerPeriodList.SelectedIndex == 5)
		{
			networkModel?.ChangePeriodCommand();
		}

	}
	/// <summary>
	/// Below index 5 the new begin date goes to ChangeBeginDateCommand; at 5 or above, or when the
	/// picker is not found, ChangePeriodCommand runs instead.
	/// </summary>
	private void OnBeginDateSelected(object sender, DateChangedEventArgs args)
	{
		if (PickerPeriodList != null && PickerPeriodList.SelectedIndex < 5)
		{
			if (networkModel?.ChangeBeginDateCommand != null)
			{
				networkModel?.ChangeBeginDateCommand();
			}
		}
		else 
		{
			networkModel?.ChangePeriodCommand();
		}

	}

	public void PQDiagramPaint(object sender, SKPaintSurfaceEventArgs args)
	{

		SKImageInfo info = args.Info;
		SKCanvas canvas = args.Surface.Canvas;
		canvas.Clear();

		float strokeWidth = 6;
		// Метал парамері қыламыз
		using SKPaint MetalPaintParam = new()
			{
				Style = SKPaintStyle.Stroke,
				Color = SKColors.Red,
				StrokeWidth = strokeWidth
			};

		// Without the background image (it failed to load) only the vector is drawn.
		if (PQVectorBitmqap != null)
		{
			// Clculating koff for proportional size change for diagram vector paint
			float dkx = (float)info.Width / (float)PQVectorBitmqap.Width;
			float dky = (float)info.Height / (float)PQVectorBitmqap.Height;
			// The smaller ratio keeps the aspect ratio, and the image is centred. For example, an
			// 800x600 canvas and a 400x400 bitmap give k = 1.5 and a 600x600 rect at (100, 0).
			float k = Math.Min(dkx, dky);
			float dx = k * PQVectorBitmqap.Width;
			float dy = k * PQVectorBitmqap.Height;
			SKRect dest = SKRect.Create(info.Width / 2 - dx / 2, info.Height / 2 - dy / 2, dx, dy);
			canvas.DrawBitmap(PQVectorBitmqap, dest, MetalPaintParam);
		}

		if (networkModel != null)
		{
			if (networkModel.ExistData)
			{
				if (networkModel.AngleParam != null)
				{
					var startPoint = new SKPoint(info.Width / 2, info.Height / 2);
					// The angle is in degrees measured counterclockwise from +X, because Y is
					// subtracted (screen Y grows downward). A value of 90 points straight up.
					double AVG_AngleParamRAD = networkModel.AngleParam.Value3Phase * Math.PI / 180;
					// The arrow starts 24 px out from the centre and ends half the height minus 56
					// from it. On a 600 px tall canvas that end is 244 px from the centre.
					var startPointVector = new SKPoint(startPoint.X + (float)(24 * Math.Cos(AVG_AngleParamRAD)), startPoint.Y - (float)(24 * Math.Sin(AVG_AngleParamRAD)));
					float lvector = info.Height / 2f - 56;
					var endPointVector = new SKPoint(startPoint.X + (float)(lvector * Math.Cos(AVG_AngleParamRAD)), startPoint.Y - (float)(lvector * Math.Sin(AVG_AngleParamRAD)));
					drawArrowVector(canvas, startPointVector, endPointVector, MetalPaintParam);
				}
			}
		}
	}
	/// <summary>
	/// Nothing is drawn or cleared while there is no view model.
	/// </summary>
	public void IUDiagramPaint(object sender, SKPaintSurfaceEventArgs args)
	{
		if (networkModel!=null)
		{
			NetworkParam? UParam = networkModel.UParam;
			NetworkParam? IParam = networkModel.IParam;
			NetworkParam? AngleParam = networkModel.AngleParam;

			// Voltage directions in degrees for the three phases: 90, 330 and 210, each 120 apart.
			float[] Angle = { 90, 210 + 120, 210 };
			SKImageInfo info = args.Info;
			SKCanvas canvas = args.Surface.Canvas;
			canvas.Clear();

			float strokeWidth = 2;
			// Draw the metal circle
			float UMetalRadius = (info.Height - strokeWidth) / 4;
			float IMetalRadius = (info.Height - strokeWidth) / 2;
			// Метал парамері қыламыз
			using SKPaint MetalPaintParam = new()
			{
				Style = SKPaintStyle.Stroke,
				Color = SKColors.Gray,
				StrokeWidth = strokeWidth
			};

			canvas.DrawCircle(new SKPoint(info.Width / 2, info.Height / 2), UMetalRadius, MetalPaintParam);
			canvas.DrawCircle(new SKPoint(info.Width / 2, info.Height / 2), IMetalRadius, MetalPaintParam);
			if (networkModel.ExistData)
			{
				// Draw Line with value
				var centerPoint = new SKPoint(info.Width / 2, info.Height / 2);
				float PointVectorWidth = 5;
				// The maxima start at float.MinValue and rise only when IParam is present too.
				// Both must be non-zero before any three-phase arrow is drawn.
				float MaxUp= float.MinValue; float MaxIp= float.MinValue;
				// Find Max value

				if (UParam!=null)
				{
					if (networkModel.IsThreePhases)
					{
						for (int i = 0; i < 3; i++)
						{
							if (IParam!=null && UParam != null )
							{
								if (UParam.PhaseValues[i].fValue > MaxUp)
								{
									MaxUp = UParam.PhaseValues[i].fValue;
								}
								if (IParam.PhaseValues[i].fValue > MaxIp)
								{
									MaxIp = IParam.PhaseValues[i].fValue;
								}
							}
						}
						for (int i = 0; i < 3; i++)
						{
							SKColor pointVectorColor = SKColors.Orange;
							if (i < UParam.PhaseValues.Count)
							{
								// The colour comes from the phase label: "B (BC)" is green, "C
								// (CA)" is red and anything else stays orange.
								switch (UParam.PhaseValues[i].phase)
								{
									case "B (BC)":
										pointVectorColor = SKColors.Green;
										break;
									case "C (CA)":
										pointVectorColor = SKColors.Red;
										break;
								}
								using SKPaint pointVectorPaint = new()
								{
									Style=SKPaintStyle.Stroke,
									Color = pointVectorColor,
									StrokeWidth = PointVectorWidth
								};

								double AngleRAD = Angle[i] * Math.PI / 180;

								// The current direction is the voltage direction minus that
								// phase's angle value. For example, 90° with an angle value of 30
								// puts the current at 60°, rotated clockwise.
								double AngleRADI = (Angle[i] - (AngleParam?.PhaseValues[i].fValue ?? 0)) * Math.PI / 180;

								var startPoint = new SKPoint(centerPoint.X, centerPoint.Y);
								if (UParam!=null && IParam!=null)
								{
									if (MaxIp!=0 &&  MaxUp!=0)
									{
										// Lengths are scaled to the largest phase. For a height of
										// 600, IMetalRadius is 299; values 230 and 220 with a
										// maximum of 230 give 299 px and 286 px.
										float lU = Math.Abs(UParam.PhaseValues[i].fValue) / MaxUp * IMetalRadius;
										float lI = Math.Abs(IParam.PhaseValues[i].fValue) / MaxIp * UMetalRadius;
										var endPointU = new SKPoint(centerPoint.X + (float)(lU * Math.Cos(AngleRAD)), centerPoint.Y - (float)(lU * Math.Sin(AngleRAD)));
										var endPointI = new SKPoint(centerPoint.X + (float)(lI * Math.Cos(AngleRADI)), centerPoint.Y - (float)(lI * Math.Sin(AngleRADI)));

										// The label is the lower-cased first character of the
										// phase name, so "B (BC)" gives "Ub" and "Ib".
										drawArrowVector(canvas, startPoint, endPointU, pointVectorPaint, "U" + UParam.PhaseValues[i].phase.Substring(0, 1).ToLower());
										drawArrowVector(canvas, startPoint, endPointI, pointVectorPaint, "I" + UParam.PhaseValues[i].phase.Substring(0, 1).ToLower());
									}
								}
							}
						}
					}
					else
					{
						// For a single phase, the arrow lengths are fixed at the two radii instead
						// of being scaled to the data, and the current angle comes from
						// Value3Phase.
						var pointVectorColor = SKColors.Orange;
						using SKPaint pointVectorPaint = new()
						{
							Style = SKPaintStyle.Stroke,
							Color = pointVectorColor,
							StrokeWidth = PointVectorWidth
						};

						double AngleRAD = Angle[0] * Math.PI / 180;
						double AngleRADI = (Angle[0] - (AngleParam?.Value3Phase ?? 0)) * Math.PI / 180;

						var startPoint = new SKPoint(centerPoint.X, centerPoint.Y);
						float lU = IMetalRadius;
						var endPointU = new SKPoint(centerPoint.X + (float)(lU * Math.Cos(AngleRAD)), centerPoint.Y - (float)(lU * Math.Sin(AngleRAD)));

						float lI = UMetalRadius;
						var endPointI = new SKPoint(centerPoint.X + (float)(lI * Math.Cos(AngleRADI)), centerPoint.Y - (float)(lI * Math.Sin(AngleRADI)));


						drawArrowVector(canvas, startPoint, endPointU, pointVectorPaint, "Ua");
						drawArrowVector(canvas, startPoint, endPointI, pointVectorPaint, "Ia");

						// The two remaining phase directions are drawn grey and unlabelled at the
						// full outer radius, for reference only.
						for (int i = 1; i < 3; i++)
						{
							double AngleRADF = Angle[i] * Math.PI / 180;
							var Fvector = new SKPoint(centerPoint.X + (float)(lU * Math.Cos(AngleRADF)), centerPoint.Y - (float)(lU * Math.Sin(AngleRADF)));
							using SKPaint FvectorParam = new()
							{
								Style = SKPaintStyle.Stroke,
								Color = SKColors.Gray,
								StrokeWidth = PointVectorWidth
							};
							drawArrowVector(canvas, startPoint, Fvector, FvectorParam, "");
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Draws the shaft, then two head strokes. Each stroke ends 24 px back along the unit direction
	/// and 10 px to either side along its perpendicular. From (0,0) to (100,0), the strokes end at
	/// (76,-10) and (76,10).
	/// </summary>
	private void drawArrowVector(SKCanvas canvas, SKPoint vectorStart, SKPoint vectorEnd, SKPaint paintVector, string text = "")
	{
		canvas.DrawLine(vectorStart, vectorEnd, paintVector);
		float x1 = vectorEnd.X;
		float y1 = vectorEnd.Y;
		float x2 = vectorEnd.X - vectorStart.X;
		float y2 = vectorEnd.Y - vectorStart.Y;

		float l = (float)Math.Sqrt(x2 * x2 + y2 * y2);
		x2 = x2 / l;
		y2 = y2 / l;
		float x21 = y2; //Вектор горизонтальный
		float y21 = -x2;

		float l2 = 24;// Estimate max Height Arrow
		float w2 = 10;

		float deltaX = x1 - l2 * x2;
		float deltaY = y1 - l2 * y2;

		var ArrowPointP1 = new SKPoint(deltaX + w2 * x21, deltaY + w2 * y21);
		var ArrowPointM1 = new SKPoint(deltaX - w2 * x21, deltaY - w2 * y21);

		canvas.DrawLine(vectorEnd, ArrowPointP1, paintVector);
		canvas.DrawLine(vectorEnd, ArrowPointM1, paintVector);
		if (text != "")
		{
			using SKPaint textParam = new()
			{
				Style = SKPaintStyle.Stroke,
				Color = SKColors.Red,
				StrokeWidth = 2,
				TextSize = 32,
				IsStroke = false
			};
			var textPointStart = vectorEnd;
			// Labels on downward-pointing arrows move 26 px below the tip. Labels within 22 px of
			// the top edge move down 22 px and right 16 px so they stay on the canvas.
			if (vectorEnd.Y > vectorStart.Y)
			{
				textPointStart.Y += 26;
			}
			if (textPointStart.Y < 22)
			{
				textPointStart.Y += 22;
				textPointStart.X += 16;
			}
			canvas.DrawText(text, textPointStart, textParam);
		}
	}
	private void DiagrammInvalidate()
	{
		// Requests a repaint of both canvases, whose paint handlers read the current view model
		// data.
		PQDiagramView.InvalidateSurface();
		IUDiagramView.InvalidateSurface();
	}
}
