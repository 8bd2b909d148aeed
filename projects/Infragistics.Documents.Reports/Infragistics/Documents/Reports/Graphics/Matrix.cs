using System;

namespace Infragistics.Documents.Reports.Graphics
{
    /// <summary>
    /// Represents a 3x3 affine matrix.
    /// </summary>
    public class Matrix : SealableBase
    {

        #region Members

        /// <summary>
        /// The six fields are the affine matrix in row-vector form: a point (x, y) maps to (x*_m11
        /// + y*_m21 + _offsetX, x*_m12 + y*_m22 + _offsetY). The third column is always (0, 0, 1),
        /// so it is not stored.
        /// </summary>
        private float _m11;
        private float _m12;
        private float _m21;
        private float _m22;
        private float _offsetX;
        private float _offsetY;

        #endregion // Members
        
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="Matrix"/> class.
        /// </summary>
        public Matrix()
            : this(1f, 0f, 0f, 1f, 0f, 0f)
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Matrix"/> class.
        /// </summary>
        /// <param name="m11">The x scale.</param>
        /// <param name="m12">The horizontal skew.</param>
        /// <param name="m21">The vertical skew. </param>
        /// <param name="m22">The y scale</param>
        /// <param name="offsetX">The x translation.</param>
        /// <param name="offsetY">The y translation.</param>
        public Matrix(float m11, float m12, float m21, float m22, float offsetX, float offsetY)
        {
            // Values are stored exactly as given. No check is made that the matrix can be
            // inverted, so a zero determinant is accepted.
            _m11 = m11;
            _m12 = m12;
            _m21 = m21;
            _m22 = m22;
            _offsetX = offsetX;
            _offsetY = offsetY;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Matrix"/> class from a <see cref="System.Drawing.Drawing2D.Matrix"/> object.
        /// </summary>
        /// <param name="matrix">The <see cref="System.Drawing.Drawing2D.Matrix"/> object with the elements of this matrix.</param>
        public Matrix(System.Drawing.Drawing2D.Matrix matrix)
        {
            // A null native matrix is rejected before Elements is read.
            if (matrix == null)
                throw new ArgumentNullException("matrix");

            // Elements lists the values in the same order as this constructor's parameters: m11,
            // m12, m21, m22, dx, dy. The copy is by index, so that order must hold.
            _m11 = matrix.Elements[0];
            _m12 = matrix.Elements[1];
            _m21 = matrix.Elements[2];
            _m22 = matrix.Elements[3];
            _offsetX = matrix.Elements[4];
            _offsetY = matrix.Elements[5];
        }

        #endregion // Constructor

        #region Properties

        /// <summary>
        /// Gets a value indicating whether this <see cref="Matrix"/> is identity.
        /// </summary>
        public bool IsIdentity
        {
            get
            {
                // This uses exact float comparison. A matrix that is identity only up to rounding,
                // for example after Rotate(90) followed by Rotate(-90), reports false.
                if (_m11 == 1f && _m12 == 0f && _m21 == 0f && _m22 == 1f && _offsetX == 0f && _offsetY == 0f)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Gets or sets the x scale.
        /// </summary>
        public float M11
        {
            get
            {
                return _m11;
            }
            set
            {
                // Every setter checks the seal first, so a sealed matrix throws and keeps its
                // value.
                VerifyNotSealed(this);

                _m11 = value;
            }
        }

        /// <summary>
        /// Gets or sets the horizontal shear.
        /// </summary>
        public float M12
        {
            get
            {
                return _m12;
            }
            set
            {
                VerifyNotSealed(this);

                _m12 = value;
            }
        }

        /// <summary>
        /// Gets or sets the vertical shear. 
        /// </summary>
        public float M21
        {
            get
            {
                return _m21;
            }
            set
            {
                VerifyNotSealed(this);

                _m21 = value;
            }
        }

        /// <summary>
        /// Gets or sets the y scale.
        /// </summary>
        public float M22
        {
            get
            {
                return _m22;
            }
            set
            {
                VerifyNotSealed(this);

                _m22 = value;
            }
        }

        /// <summary>
        /// Gets or sets the x offset (translation).
        /// </summary>
        public float OffsetX
        {
            get
            {
                return _offsetX;
            }
            set
            {
                VerifyNotSealed(this);

                _offsetX = value;
            }
        }

        /// <summary>
        /// Gets or sets the y offset (translation).
        /// </summary>
        public float OffsetY
        {
            get
            {
                return _offsetY;
            }
            set
            {
                VerifyNotSealed(this);

                _offsetY = value;
            }
        }

        #endregion // Properties

        #region Static Properties

        /// <summary>
        /// Returns the identity matrix.
        /// </summary>
        public static Matrix Identity
        {
            get
            {
                // A new instance is built on every call. Callers may change or seal it without
                // affecting other users of Identity.
                return new Matrix(1f, 0f, 0f, 1f, 0f, 0f);
            }
        }

        #endregion // Static Properties

        #region Methods

        /// <summary>
        /// Converts this <see cref="Matrix"/> object to a <see cref="System.Drawing.Drawing2D.Matrix"/> object.
        /// </summary>
        /// <returns>Returns the converted <see cref="System.Drawing.Drawing2D.Matrix"/> object.</returns>
        public System.Drawing.Drawing2D.Matrix ToNative()
        {
            // The six values are passed in the native constructor's own element order, so ToNative
            // followed by the native constructor gives back the same values.
            return new System.Drawing.Drawing2D.Matrix(_m11, _m12, _m21, _m22, _offsetX, _offsetY);
        }

        /// <summary>
        /// Creates an identical copy of this <see cref="Matrix"/> object.
        /// </summary>
        /// <returns>The new <see cref="Matrix"/> object.</returns>
        public Matrix Clone()
        {
            // The copy is built through the constructor, so it is never sealed, even when this
            // matrix is.
            return new Matrix(_m11, _m12, _m21, _m22, _offsetX, _offsetY);
        }

        /// <summary>
        /// Multiplies this matrix with the specified matrix.
        /// </summary>
        /// <param name="matrix">The matrix to multiply by.</param>
        public void Multiply(Matrix matrix)
        {
            // Prepend is the default, as with the native matrix: the given matrix takes effect
            // before this one on each point.
            this.Multiply(matrix, MatrixOrder.Prepend);
        }

        /// <summary>
        /// Multiplies this matrix with the specified matrix using a <see cref="MatrixOrder"/>.
        /// </summary>
        /// <param name="matrix">The matrix to multiply by.</param>
        /// <param name="order">A <see cref="MatrixOrder"/> value.</param>
        public void Multiply(Matrix matrix, MatrixOrder order)
        {
            // The seal is checked before the null check, so a sealed matrix throws for a seal
            // violation even when the argument is null.
            VerifyNotSealed(this);

            if (matrix == null)
                throw new ArgumentNullException("matrix");

            float left11, left12, left21, left22, leftX, leftY;
            float right11, right12, right21, right22, rightX, rightY;

            // Append computes this × matrix, so the new matrix runs after the current transform.
            // Prepend computes matrix × this, so it runs before. For example, with this as a
            // translate by (10, 0) and the argument as a scale by 2, Append maps (1, 0) to (22, 0)
            // and Prepend maps it to (12, 0).
            if (order == MatrixOrder.Append)
            {
                left11 = _m11;
                left12 = _m12;
                left21 = _m21;
                left22 = _m22;
                leftX = _offsetX;
                leftY = _offsetY;
                
                right11 = matrix.M11;
                right12 = matrix.M12;
                right21 = matrix.M21;
                right22 = matrix.M22;
                rightX = matrix.OffsetX;
                rightY = matrix.OffsetY;
            }
            else
            {
                left11 = matrix.M11;
                left12 = matrix.M12;
                left21 = matrix.M21;
                left22 = matrix.M22;
                leftX = matrix.OffsetX;
                leftY = matrix.OffsetY;

                right11 = _m11;
                right12 = _m12;
                right21 = _m21;
                right22 = _m22;
                rightX = _offsetX;
                rightY = _offsetY;
            }

            // All twelve inputs are copied into locals first. Writing _m11 here would otherwise
            // change a value the next lines still need, and the same applies when matrix is this
            // instance.
            _m11 = (left11 * right11) + (left12 * right21);
            _m12 = (left11 * right12) + (left12 * right22);
            _m21 = (left21 * right11) + (left22 * right21);
            _m22 = (left21 * right12) + (left22 * right22);
            // The translation row picks up the right-hand linear part: left offset × right 2x2 +
            // right offset.
            _offsetX = (leftX * right11) + (leftY * right21) + rightX;
            _offsetY = (leftX * right12) + (leftY * right22) + rightY;
        }

        /// <summary>
        /// Resets this matrix to identity.
        /// </summary>
        public void Reset()
        {
            // Reset obeys the seal like any other change.
            VerifyNotSealed(this);

            _m11 = 1f;
            _m12 = 0f;
            _m21 = 0f;
            _m22 = 1f;
            _offsetX = 0f;
            _offsetY = 0f;
        }

        /// <summary>
        /// Applies clockwise rotation about the specified angle.
        /// Rotation is prepended to the matrix transformation.
        /// </summary>
        /// <param name="angle">The angle of the rotation.</param>
        public void Rotate(float angle)
        {
            this.Rotate(angle, MatrixOrder.Prepend);
        }

        /// <summary>
        /// Applies clockwise rotation about the specified angle using the specified order.
        /// </summary>
        /// <param name="angle">The angle of the rotation.</param>
        /// <param name="order">The order to apply the rotation.</param>
        public void Rotate(float angle, MatrixOrder order)
        {
            VerifyNotSealed(this);

            // The angle is in degrees. The float and double mix is computed in double, then the
            // results are narrowed to float.
            var radians = angle * (Math.PI / 180f);
            var cos = (float)Math.Cos(radians);
            var sin = (float)Math.Sin(radians);

            // In row-vector form, (cos, sin, -sin, cos) turns (1, 0) towards (0, 1). With y
            // pointing down, as on a page, that is clockwise. For 90° the result has cos ≈ 0
            // (about 6e-8 after float narrowing), not exactly 0.
            var matrix = new Matrix(cos, sin, -sin, cos, 0f, 0f);
            this.Multiply(matrix, order);
        }

        /// <summary>
        /// Applies clockwise rotation about the specified point.
        /// </summary>
        /// <param name="angle">The angle of the rotation.</param>
        /// <param name="center">The center of the rotation.</param>
        public void RotateAt(float angle, Point center)
        {
            this.RotateAt(angle, center, MatrixOrder.Prepend);
        }

        /// <summary>
        /// Applies clockwise rotation about the specified point using the specified order.
        /// </summary>
        /// <param name="angle">The angle of the rotation.</param>
        /// <param name="center">The center of the rotation.</param>
        /// <param name="order">The order to apply the rotation.</param>
        public void RotateAt(float angle, Point center, MatrixOrder order)
        {
            VerifyNotSealed(this);

            // Point is a reference type here, so a null center is rejected before its X and Y are
            // read.
            if (center == null)
                throw new ArgumentNullException("center");

            var radians = angle * (Math.PI / 180f);
            var cos = (float)Math.Cos(radians);
            var sin = (float)Math.Sin(radians);

            // The center is moved to the origin, the transform is applied, then the center is
            // moved back. The Append order makes translation1 apply first, so the center point is
            // left unchanged. For example, rotating (5, 5) by any angle about (5, 5) gives (5, 5).
            var translation1 = new Matrix(1f, 0f, 0f, 1f, -center.X, -center.Y);
            var rotation = new Matrix(cos, sin, -sin, cos, 0f, 0f);
            var translation2 = new Matrix(1f, 0f, 0f, 1f, center.X, center.Y);

            // Both steps must use Append. Reversing the order would rotate about the origin and
            // then shift, not rotate about the center.
            translation1.Multiply(rotation, MatrixOrder.Append);
            translation1.Multiply(translation2, MatrixOrder.Append);
            // The combined matrix is then joined to this one in the caller's chosen order, the
            // same way as Rotate.
            this.Multiply(translation1, order);
        }

        /// <summary>
        /// Applies the specified scale vector to this matrix.
        /// </summary>
        /// <param name="scaleX">The value by which to scale this matrix in the x-axis direction.</param>
        /// <param name="scaleY">The value by which to scale this matrix in the y-axis direction.</param>
        public void Scale(float scaleX, float scaleY)
        {
            this.Scale(scaleX, scaleY, MatrixOrder.Prepend);
        }

        /// <summary>
        /// Applies the specified scale vector to this matrix using the specified order.
        /// </summary>
        /// <param name="scaleX">The value by which to scale this matrix in the x-axis direction.</param>
        /// <param name="scaleY">The value by which to scale this matrix in the y-axis direction.</param>
        /// <param name="order">A <see cref="MatrixOrder"/> value.</param>
        public void Scale(float scaleX, float scaleY, MatrixOrder order)
        {
            VerifyNotSealed(this);

            // A scale of 0 on either axis makes the matrix singular, and a negative scale mirrors
            // it. Neither case is rejected.
            var matrix = new Matrix(scaleX, 0f, 0f, scaleY, 0f, 0f);
            this.Multiply(matrix, order);
        }

        /// <summary>
        /// Applies the scale, taken from the specified center, to this matrix. 
        /// </summary>
        /// <param name="scaleX">The x-axis scale value.</param>
        /// <param name="scaleY">The y-axis scale value.</param>
        /// <param name="center">The center of the scaling operation.</param>
        public void ScaleAt(float scaleX, float scaleY, Point center)
        {
            this.ScaleAt(scaleX, scaleY, center, MatrixOrder.Prepend);
        }

        /// <summary>
        /// Applies the scale as part of the specified order, taken from the specified center, to this matrix. 
        /// </summary>
        /// <param name="scaleX">The x-axis scale value.</param>
        /// <param name="scaleY">The y-axis scale value.</param>
        /// <param name="center">The center of the scaling operation.</param>
        /// <param name="order">A <see cref="MatrixOrder"/> value.</param>
        public void ScaleAt(float scaleX, float scaleY, Point center, MatrixOrder order)
        {
            VerifyNotSealed(this);

            if (center == null)
                throw new ArgumentNullException("center");

            // The same translate–transform–translate pattern as RotateAt is used, so the center
            // stays fixed. For example, scaling by 2 about (10, 10) maps (12, 10) to (14, 10).
            var translation1 = new Matrix(1f, 0f, 0f, 1f, -center.X, -center.Y);
            var scale = new Matrix(scaleX, 0f, 0f, scaleY, 0f, 0f);
            var translation2 = new Matrix(1f, 0f, 0f, 1f, center.X, center.Y);

            translation1.Multiply(scale, MatrixOrder.Append);
            translation1.Multiply(translation2, MatrixOrder.Append);
            this.Multiply(translation1, order);
        }

        /// <summary>
        /// Applies the specified shear vector to this matrix.
        /// </summary>
        /// <param name="shearX">The horizontal shear factor.</param>
        /// <param name="shearY">The vertical shear factor.</param>
        public void Shear(float shearX, float shearY)
        {
            this.Shear(shearX, shearY, MatrixOrder.Prepend);
        }

        /// <summary>
        /// Applies the specified shear vector to this matrix using the specified order.
        /// </summary>
        /// <param name="shearX">The horizontal shear factor.</param>
        /// <param name="shearY">The vertical shear factor.</param>
        /// <param name="order">A <see cref="MatrixOrder"/> value.</param>
        public void Shear(float shearX, float shearY, MatrixOrder order)
        {
            VerifyNotSealed(this);

            // The shear factors are plain ratios, not angles. shearX fills M21, so x gains shearX
            // × y, and shearY fills M12, so y gains shearY × x.
            var matrix = new Matrix(1, shearY, shearX, 1, 0f, 0f);
            this.Multiply(matrix, order);
        }

        /// <summary>
        /// Applies the specified shear vector, taken from the specified center, to this matrix.
        /// </summary>
        /// <param name="shearX">The horizontal shear factor.</param>
        /// <param name="shearY">The vertical shear factor.</param>
        /// <param name="center">The center of the shearing operation.</param>
        public void ShearAt(float shearX, float shearY, Point center)
        {
            this.ShearAt(shearX, shearY, center, MatrixOrder.Prepend);
        }

        /// <summary>
        /// Applies the specified shear vector, taken from the specified center and using the specified order, to this matrix.
        /// </summary>
        /// <param name="shearX">The horizontal shear factor.</param>
        /// <param name="shearY">The vertical shear factor.</param>
        /// <param name="center">The center of the shearing operation.</param>
        /// <param name="order">A <see cref="MatrixOrder"/> value.</param>
        public void ShearAt(float shearX, float shearY, Point center, MatrixOrder order)
        {
            VerifyNotSealed(this);

            if (center == null)
                throw new ArgumentNullException("center");

            var translation1 = new Matrix(1f, 0f, 0f, 1f, -center.X, -center.Y);
            var shear = new Matrix(1, shearY, shearX, 1, 0f, 0f);
            var translation2 = new Matrix(1f, 0f, 0f, 1f, center.X, center.Y);

            translation1.Multiply(shear, MatrixOrder.Append);
            translation1.Multiply(translation2, MatrixOrder.Append);
            this.Multiply(translation1, order);
        }

        /// <summary>
        /// Applies the specified skew to this matrix.
        /// </summary>
        /// <param name="skewX">The horizontal skew angle in degrees.</param>
        /// <param name="skewY">The vertical skew angle in degrees.</param>
        public void Skew(float skewX, float skewY)
        {
            Skew(skewX, skewY, MatrixOrder.Prepend);
        }

        /// <summary>
        /// Applies the specified skew to this matrix using the specified order.
        /// </summary>
        /// <param name="skewX">The horizontal skew angle in degrees.</param>
        /// <param name="skewY">The vertical skew angle in degrees.</param>
        /// <param name="order">A <see cref="MatrixOrder"/> value.</param>
        public void Skew(float skewX, float skewY, MatrixOrder order)
        {
            VerifyNotSealed(this);

            // Skew takes angles in degrees and uses their tangent as the shear factor. For
            // example, skewX = 45 gives tanX ≈ 1, so x gains about y. Angles near ±90° make the
            // tangent grow very large.
            var radiansX = skewX * (Math.PI / 180f);
            var radiansY = skewY * (Math.PI / 180f);

            var tanX = (float)Math.Tan(radiansX);
            var tanY = (float)Math.Tan(radiansY);

            // Skew(a, b) equals Shear(tan a, tan b). It uses the same element placement as Shear.
            var matrix = new Matrix(1f, tanY, tanX, 1f, 0f, 0f);
            this.Multiply(matrix, order);
        }

        /// <summary>
        /// Applies the specified skew to this matrix using the specified center.
        /// </summary>
        /// <param name="skewX">The horizontal skew angle in degrees.</param>
        /// <param name="skewY">The vertical skew angle in degrees.</param>
        /// <param name="center">The center of the transformation.</param>
        public void SkewAt(float skewX, float skewY, Point center)
        {
            this.SkewAt(skewX, skewY, center, MatrixOrder.Prepend);
        }

        /// <summary>
        /// Applies the specified skew to this matrix using the specified center and order.
        /// </summary>
        /// <param name="skewX">The horizontal skew angle in degrees.</param>
        /// <param name="skewY">The vertical skew angle in degrees.</param>
        /// <param name="center">The center of the transformation.</param>
        /// <param name="order">A <see cref="MatrixOrder"/> value.</param>
        public void SkewAt(float skewX, float skewY, Point center, MatrixOrder order)
        {
            VerifyNotSealed(this);

            if (center == null)
                throw new ArgumentNullException("center");

            // SkewAt repeats the degree-to-tangent conversion from Skew, then uses the
            // fixed-center pattern from RotateAt.
            var radiansX = skewX * (Math.PI / 180f);
            var radiansY = skewY * (Math.PI / 180f);

            var tanX = (float)Math.Tan(radiansX);
            var tanY = (float)Math.Tan(radiansY);

            var translation1 = new Matrix(1f, 0f, 0f, 1f, -center.X, -center.Y);
            var skew = new Matrix(1f, tanY, tanX, 1f, 0f, 0f);
            var translation2 = new Matrix(1f, 0f, 0f, 1f, center.X, center.Y);

            translation1.Multiply(skew, MatrixOrder.Append);
            translation1.Multiply(translation2, MatrixOrder.Append);
            this.Multiply(translation1, order);
        }

        /// <summary>
        /// Applies this matrix to the specified coordinates and returns the transformed point.
        /// </summary>
        /// <param name="x">The x coordinate to transform.</param>
        /// <param name="y">The y coordinate to transform.</param>
        public Point TransformPoint(float x, float y)
        {
            // This uses the same row-vector mapping as the field layout, and returns a new Point.
            // The matrix is not changed, and there is no seal check. For example, with a scale of
            // 2 and an offset of (3, 0), the point (1, 1) maps to (5, 2).
            var x1 = (x * _m11) + (y * _m21) + _offsetX;
            var y1 = (x * _m12) + (y * _m22) + _offsetY;
            
            return new Point(x1, y1);
        }

        /// <summary>
        /// Applies this matrix to the specified point and returns the transformed point.
        /// </summary>
        /// <param name="point">The <see cref="Infragistics.Documents.Reports.Graphics.Point"/> to transform.</param>
        public Point TransformPoint(Point point)
        {
            if (point == null)
                throw new ArgumentNullException("point");

            return this.TransformPoint(point.X, point.Y);
        }

        /// <summary>
        /// Applies this matrix to the specified set of <see cref="Infragistics.Documents.Reports.Graphics.Point"/> objects, transforming them in place.
        /// </summary>
        /// <param name="points">The array of <see cref="Infragistics.Documents.Reports.Graphics.Point"/> objects to transform in place.</param>
        public void TransformPoints(Point[] points)
        {
            if (points == null)
                throw new ArgumentNullException("points");

            // Each point is changed in place through its X and Y setters. If any point in the
            // array is sealed, the loop throws at that point, and the points before it stay
            // transformed.
            foreach (var point in points)
            {
                // x and y are both computed from the old values before either setter runs.
                // Assigning point.X first would corrupt the y result.
                var x = (point.X * _m11) + (point.Y * _m21) + _offsetX;
                var y = (point.X * _m12) + (point.Y * _m22) + _offsetY;

                point.X = x;
                point.Y = y;
            }
        }

        /// <summary>
        /// Applies this matrix to the specified set of <see cref="Infragistics.Documents.Reports.Graphics.Point"/> objects, transforming them in place.
        /// </summary>
        /// <param name="points">The array of <see cref="Infragistics.Documents.Reports.Graphics.Point"/> objects to transform in place.</param>
        public void TransformPoints(PointCollection points)
        {
            if (points == null)
                throw new ArgumentNullException("points");

            // This has the same in-place and seal behavior as the array overload.
            foreach (var point in points)
            {
                var x = (point.X * _m11) + (point.Y * _m21) + _offsetX;
                var y = (point.X * _m12) + (point.Y * _m22) + _offsetY;

                point.X = x;
                point.Y = y;
            }
        }

        /// <summary>
        /// Applies the specified translation vector to this matrix.
        /// </summary>
        /// <param name="offsetX">The x value by which to translate this matrix.</param>
        /// <param name="offsetY">The y value by which to translate this matrix.</param>
        public void Translate(float offsetX, float offsetY)
        {
            this.Translate(offsetX, offsetY, MatrixOrder.Prepend);
        }

        /// <summary>
        /// Applies the specified translation vector to this matrix in the specified order.
        /// </summary>
        /// <param name="offsetX">The x value by which to translate this matrix.</param>
        /// <param name="offsetY">The y value by which to translate this matrix.</param>
        /// <param name="order">A <see cref="MatrixOrder"/> value.</param>
        public void Translate(float offsetX, float offsetY, MatrixOrder order)
        {
            VerifyNotSealed(this);

            // Translate prepends by default. The offset is therefore given in the coordinate space
            // before the current transform: it is scaled and rotated by the existing matrix, not
            // added straight to OffsetX and OffsetY.
            var matrix = new Matrix(1f, 0f, 0f, 1f, offsetX, offsetY);

            this.Multiply(matrix, order);
        }

        #endregion // Methods

    }

}
