/*
 * Draws a plan-view sketch of a reservoir surface, scaled so that its larger dimension spans 180
 * pixels. The Shape, Dimension1 and Dimension2 setters store a value and call Refresh, so each
 * change repaints. OnPaint calls DrawSurfaceAreaOutline, which runs Scale to turn dimension1 and
 * dimension2 into the pixel sizes dim1 and dim2. It then draws either a rectangle with "a" and "b"
 * dimension arrows, or, for circular and conical shapes, two stacked ellipses with an "a" arrow.
 * Shapes are compared as ReservoirSurfaceArea member names in string form.
 */
using System;
using System.Resources;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

namespace DalleRex.PrimePlant
{
	/// <summary>
	/// Summary description for ReservoirProfile.
	/// </summary>
	public class ReservoirProfile : System.Windows.Forms.UserControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Real-world dimensions set by callers; dim1 and dim2 below hold the scaled pixel sizes
		/// that Scale derives from them.
		/// </summary>
		private double dimension1;
		private double dimension2;
        private double dim1;
        private double dim2;
		private int margin;
		private double scale;
		private Font font;
		private string shape;

		public string Shape
		{
			get
			{
				return shape;
			}
			set
			{
				shape = value;

				// Choosing User_Defined resets both dimensions to the same 400 and 300 defaults
				// the constructor uses.
				if(shape == ReservoirSurfaceArea.User_Defined.ToString())
				{
					dimension1 = 400;
					dimension2 = 300;
				}
				this.Refresh();
			}
		}

		public double Dimension1
		{
			get
			{
				return dimension1;
			}
			set
			{
				dimension1 = value;
				this.Refresh();
			}
		}

        public double Dimension2
        {
            get
            {
                return dimension2;
            }
            set
            {
                dimension2 = value;
                this.Refresh();
            }
        }

		public ReservoirProfile()
		{
			System.Threading.Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.CurrentCulture;
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Owned by this control and disposed in Dispose.
			font = new Font("Tahoma",9);

			margin = 30;
			dimension1 = 400;
            dimension2 = 300;
			shape = ReservoirSurfaceArea.User_Defined.ToString();

			// Sets dim1 and dim2 before the first paint, although each draw method also calls
			// Scale again.
			Scale();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
				// Releases the Font created in the constructor.
				font.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ReservoirProfile));
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackColor = System.Drawing.SystemColors.Control;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "ReservoirProfile";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
		}
		#endregion

		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
			Graphics graph = e.Graphics;
			DrawSurfaceAreaOutline(graph);

			base.OnPaint (e);
		}

		private void DrawVolumeProfile(Graphics g)
		{
			Scale();
			Pen penBlackNormal = new Pen(Color.Black, 1);
			Pen penRed = new Pen(Color.Red);

			// Dip and Pointer lines
			const int dipX = 20;
			int manholeX = margin;
			
			// The top line is drawn in red at y = 20, above a black left edge and bottom edge that
			// run dim2 down and dim1 across from the margin.
			int manholeRight = margin + (int)dim1;
			
			int manHoleBotomY = dipX+(int)dim2;

			// Draw the Pointer line
			g.DrawLine(penBlackNormal,manholeX,dipX,manholeX,manHoleBotomY);
			g.DrawLine(penBlackNormal,manholeX,manHoleBotomY,manholeRight,manHoleBotomY);
			g.DrawLine(penRed,manholeX,dipX,manholeRight,dipX);
			penBlackNormal.Dispose();
			penRed.Dispose();
		}

		private void DrawSurfaceAreaOutline(Graphics g)
		{
			Scale();
			Pen penBlackNormal = new Pen(Color.Black, 1);
			// With the default 400 by 300 scaled to 180 by 135, the rectangle spans x 30 to 210
			// and y 340 to 475.
			int topManholeY = 340;
			int manholeX = margin;
			
			// This is the vertical middle of the shape, where the horizontal "a" dimension line is
			// drawn; it is 407 in the example above.
			int manHoleTopY = topManholeY + (int)(dim2 / 2);
			int manholeRight = margin + (int)dim1;
			
			int width = (int)dim1;
            int height = (int)dim2;
			int manHoleBotomY = topManholeY + (int)dim2;
			int manholeCentreX = manholeX + width/2;
			int manholeCentreY = manHoleTopY;

            // Solid
            SolidBrush solidBrushLightGray = new SolidBrush(Color.LightGray);
            SolidBrush solidBrushTank = new SolidBrush(Color.RoyalBlue);

            // String format
			StringFormat stringFormat = new StringFormat();

            if(shape == ReservoirSurfaceArea.Rectangular.ToString())
			{
				// Draw Surface area outline
                g.FillRectangle(solidBrushTank,manholeX,topManholeY,width,height);
				g.DrawRectangle(penBlackNormal,margin,topManholeY,width,height);
				
				// Draw arrows at ends of dimension 1b line
				g.DrawLine(penBlackNormal,manholeX,manHoleTopY,manholeRight,manHoleTopY);
				// Each arrowhead is two strokes, 5 pixels long and spread 3 pixels either side of
				// the line.
				g.DrawLine(penBlackNormal,manholeX,manHoleTopY,manholeX+5,manHoleTopY-3);
				g.DrawLine(penBlackNormal,manholeX,manHoleTopY,manholeX+5,manHoleTopY+3);
				g.DrawLine(penBlackNormal,manholeRight,manHoleTopY,manholeRight-5,manHoleTopY-3);
				g.DrawLine(penBlackNormal,manholeRight,manHoleTopY,manholeRight-5,manHoleTopY+3);

				// Draw text for dimension 1b
				stringFormat.LineAlignment = StringAlignment.Far;
				g.DrawString("a",font,Brushes.Black,manholeCentreX,manHoleTopY,stringFormat);
			
				// Draw text for dimension 2b
				g.DrawLine(penBlackNormal,manholeCentreX+width/4,topManholeY,manholeCentreX+width/4,manHoleBotomY);
				g.DrawLine(penBlackNormal,manholeCentreX+width/4,topManholeY,(manholeCentreX+width/4)+3,topManholeY+5);
				g.DrawLine(penBlackNormal,manholeCentreX+width/4,topManholeY,(manholeCentreX+width/4)-3,topManholeY+5);
				g.DrawLine(penBlackNormal,manholeCentreX+width/4,manHoleBotomY,(manholeCentreX+width/4)+3,manHoleBotomY-5);
				g.DrawLine(penBlackNormal,manholeCentreX+width/4,manHoleBotomY,(manholeCentreX+width/4)-3,manHoleBotomY-5);
				
				stringFormat.LineAlignment = StringAlignment.Near;
				stringFormat.Alignment = StringAlignment.Near;
				// Drawn a quarter of the height above the middle, which is y = 407 - 33 = 374 in
				// the example.
				g.DrawString("b",font,Brushes.Black,manholeCentreX+width/4,manholeCentreY-height/4,stringFormat);
			}

			// Circular and conical shapes are drawn the same way; Scale makes dim2 equal to dim1,
			// so both equal 180 and width is 180.
			if(shape == ReservoirSurfaceArea.Circular.ToString() || shape == ReservoirSurfaceArea.Conical.ToString())
			{			
				topManholeY = 300;
				manholeX = margin;
			
				manHoleTopY = topManholeY + (int)(dim2 / 2);
				manholeRight = margin + (int)dim1;
			
				width = (int)dim1;
				height = (int)dim2;
				manHoleBotomY = topManholeY + (int)dim2;
				manholeCentreX = manholeX + width/2;
				manholeCentreY = manHoleTopY;

				manHoleTopY = topManholeY + (int)(dim2 / 2);

				// Draw base of circle
				g.FillEllipse(solidBrushLightGray,manholeX,topManholeY+width/2,width,width/2);
				g.DrawEllipse(penBlackNormal,manholeX,topManholeY+width/2,width,width/2);

				// The side lines join the horizontal diameters of the two ellipses, from y 390 to
				// 435, which gives the outline of a cylinder.
				g.DrawLine(penBlackNormal,manholeX,manHoleTopY,manholeX,manHoleTopY+width/4);
				g.DrawLine(penBlackNormal,manholeRight,manHoleTopY,manholeRight,manHoleTopY+width/4);

				// Draw fill circle
				g.FillEllipse(solidBrushTank,manholeX,topManholeY+width/4,width,width/2);
				g.DrawEllipse(penBlackNormal,manholeX,topManholeY+width/4,width,width/2);

				// Draw arrows at ends of dimension line. Circle centred at middle of wetwell height
				g.DrawLine(penBlackNormal,manholeX,manHoleTopY,manholeRight,manHoleTopY);
				g.DrawLine(penBlackNormal,manholeX,manHoleTopY,manholeX+5,manHoleTopY-3);
				g.DrawLine(penBlackNormal,manholeX,manHoleTopY,manholeX+5,manHoleTopY+3);
				g.DrawLine(penBlackNormal,manholeRight,manHoleTopY,manholeRight-5,manHoleTopY-3);
				g.DrawLine(penBlackNormal,manholeRight,manHoleTopY,manholeRight-5,manHoleTopY+3);

				// Draw text in centre
                stringFormat.LineAlignment = StringAlignment.Far;
				g.DrawString("a",font,Brushes.Black,manholeCentreX,manholeCentreY,stringFormat);
			}
			// Every pen, brush and format created in this method is released here, whichever
			// branch ran.
			penBlackNormal.Dispose();
			solidBrushLightGray.Dispose();
			solidBrushTank.Dispose();
			stringFormat.Dispose();
		}

		/// <summary>
		/// For rectangular or user-defined shapes, the larger dimension is mapped to 180 pixels and
		/// the other keeps its ratio. For example, 400 by 300 gives scale 400/180 ≈ 2.22, dim1 =
		/// 180 and dim2 = 135. Any other shape string leaves dim1 and dim2 as they were.
		/// </summary>
		private void Scale()
		{
			if(shape == ReservoirSurfaceArea.Rectangular.ToString() || shape == ReservoirSurfaceArea.User_Defined.ToString())
			{
				if(dimension1 > dimension2)
				{
					scale = dimension1/180;
				}
				else
				{
					scale = dimension2/180;
				}
				
				dim1 = dimension1 / scale;
				dim2 = dimension2 / scale;				
			}
			else if(shape == ReservoirSurfaceArea.Circular.ToString() || shape == ReservoirSurfaceArea.Conical.ToString())
			{
                // Only dimension1 is used, so dim1 always comes out as 180.
                scale = dimension1 / 180;
                dim1 = dimension1 / scale; //circular shape - use dimension1 and scale for dim2
                dim2 = dim1;
			}
		}
	}
}
