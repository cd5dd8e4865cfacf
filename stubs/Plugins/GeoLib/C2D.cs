// Stands in for the GeoLib C2D geometry classes: points, a point list, axis-aligned rectangles
// and line segments whose Crosses computes the real segment intersection.
using System.Collections.Generic;

namespace GeoLib
{
    public class C2DPoint
    {
        public double x;
        public double y;

        public C2DPoint(double x, double y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public class C2DPointSet : List<C2DPoint>
    {
    }

    public class C2DRect
    {
        C2DPoint TopLeft;
        C2DPoint BottomRight;

        // y grows upwards: the top-left corner has the smaller x and the larger y.
        public C2DRect(double x1, double y1, double x2, double y2)
        {
            TopLeft = new C2DPoint(x1, y1);
            BottomRight = new C2DPoint(x2, y2);
        }

        public bool Contains(C2DPoint p)
        {
            return p.x >= TopLeft.x && p.x <= BottomRight.x && p.y <= TopLeft.y && p.y >= BottomRight.y;
        }
    }

    public class C2DLine
    {
        C2DPoint point;
        C2DPoint to;

        public C2DLine(double x1, double y1, double x2, double y2)
        {
            point = new C2DPoint(x1, y1);
            to = new C2DPoint(x2, y2);
        }

        public C2DPoint GetPointFrom()
        {
            return new C2DPoint(point.x, point.y);
        }

        public C2DPoint GetPointTo()
        {
            return new C2DPoint(to.x, to.y);
        }

        // True when the two segments meet (end points included); the meeting point is added to
        // intersections. Parallel segments never cross.
        public bool Crosses(C2DLine other, List<C2DPoint> intersections)
        {
            double rx = to.x - point.x, ry = to.y - point.y;
            double sx = other.to.x - other.point.x, sy = other.to.y - other.point.y;
            double denom = rx * sy - ry * sx;
            if (denom == 0)
                return false;
            double qx = other.point.x - point.x, qy = other.point.y - point.y;
            double t = (qx * sy - qy * sx) / denom;
            double u = (qx * ry - qy * rx) / denom;
            if (t < 0 || t > 1 || u < 0 || u > 1)
                return false;
            intersections.Add(new C2DPoint(point.x + t * rx, point.y + t * ry));
            return true;
        }
    }
}
