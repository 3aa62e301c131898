/*
 * Places the edit-view model for a double-face attachment and lays out the dimension bars and
 * their labels around it. setDoubleFaceAttachment picks the model by attachment type and reads its
 * local position. It then moves each length, width, height and margin bar from that point by half
 * of the matching size, converted to scene units with ShareMethods.exceptNum. Each bar is scaled
 * along its x axis by size / 20 and shifted while its rotation is identity, then turned into
 * place. Lwin gets its own layout with two extra bars for LWinBSpecification. Every other type
 * shows a floor plate and lifts the model by its height from the ground.
 */
using UnityEngine;
using GaiaDrawingEnginee.Attachment;
using System;
using GaiaDrawingEnginee;
using GaiaDrawingEnginee.House;
using LitJson;

public partial class AccurateDrawShareMathods : MonoBehaviour {
    /// <summary>
    /// Both branches read attachment.HeightFromGround.Value, so HeightFromGround must hold a value
    /// or the Nullable access throws. Every size goes through the same two conversions: size / 20
    /// gives a bar's x scale, and size / ShareMethods.exceptNum gives a distance in the scene.
    /// </summary>
    private void setDoubleFaceAttachment(DoubleFaceAttachment attachment)
    {
        // Unit scale (1, 1, 1) that non-Lwin models are reset to; the int Y and Z convert to float
        // in the Vector3 constructor.
        var _dingLeiSpeicationX = 1f;
        var _dingLeiSpeicationY = 1;
        var _dingLeiSpeicationZ = 1;


        GameObject _dingLeiGobj = null;

        // Any type not listed here leaves _dingLeiGobj null.
        switch (attachment.Type)
        {
            case AttachmentType.Door:
                _dingLeiGobj = this.EditViewDoorGObj;
                break;

            case AttachmentType.PingKai:
                _dingLeiGobj = this.EditViewPingKaiGObj;
                break;

            case AttachmentType.TuiLa:
                _dingLeiGobj = this.EditViewTuiLaGObj;
                break;

            case AttachmentType.Piao:
                _dingLeiGobj = this.EditViewPiaoGObj;
                break;
            case AttachmentType.Cavity:
                _dingLeiGobj = this.EditViewHoleGObj;
                break;
            case AttachmentType.Lwin:
                _dingLeiGobj = this.EditViewLwinGObj;
                break;
            default:
                break;
        }
        // Lwin keeps the model's current position and scale and only clears its rotation; every
        // bar starts from that position.
        if (attachment.Type == AttachmentType.Lwin)
        {
            _dingLeiGobj.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
            //飘窗的尺寸标识与其它不同
            Vector3 _dingleiLocalPostion = new Vector3(_dingLeiGobj.transform.localPosition.x, _dingLeiGobj.transform.localPosition.y, _dingLeiGobj.transform.localPosition.z);
          
            //length
            EditViewLengthLine.transform.localPosition = _dingleiLocalPostion;
            EditViewLengthTxT.transform.localPosition = _dingleiLocalPostion;

            // Worked example: a Length of 1200 gives an x scale of 1200 / 20 = 60 and a shift of
            // 1200 / exceptNum / 2, half the length in scene units.
            EditViewLengthLine.transform.localScale = new Vector3(attachment.Specification.Length / 20, 2f, 0.2f);
            EditViewLengthLine.transform.Translate(Vector3.right * (attachment.Specification.Length / ShareMethods.exceptNum / 2));
            EditViewLengthLine.transform.Translate(Vector3.forward * 0.03f);

            //width
            EditViewWidthLine.transform.localPosition = _dingleiLocalPostion;
            EditViewWidthTxT.transform.localPosition = _dingleiLocalPostion;

            // Transform.Translate defaults to Space.Self, so the rotation is cleared before
            // translating to make right and back follow the parent's axes. The 90° Y turn is
            // applied only after the bar is in place.
            EditViewWidthLine.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
            EditViewWidthLine.transform.localScale = new Vector3(attachment.Specification.Width / 20, 2f, 0.2f);
            EditViewWidthLine.transform.Translate(Vector3.back * (attachment.Specification.Width / ShareMethods.exceptNum / 2));
            // The width bar goes just past the end of the length, at Length / exceptNum plus a
            // 0.02 gap.
            EditViewWidthLine.transform.Translate(Vector3.right * (attachment.Specification.Length / ShareMethods.exceptNum + 0.02f));

            //width
            EditViewWidthLine.transform.localRotation = Quaternion.Euler(new Vector3(0f, 90f, 0f));
            //height
            EditViewHeightLine.transform.localPosition = _dingleiLocalPostion;
            EditViewHeightTxT.transform.localPosition = _dingleiLocalPostion;

            EditViewHeightLine.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
            EditViewHeightLine.transform.localScale = new Vector3(attachment.Specification.Height / 20, 2f, 0.2f);
            EditViewHeightLine.transform.Translate(Vector3.up * (attachment.Specification.Height / ShareMethods.exceptNum / 2));
            EditViewHeightLine.transform.Translate(Vector3.forward * 0.03f);
            // The Z turn of 90° stands the height bar upright after it has been raised by half the
            // height.
            EditViewHeightLine.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 90f));


            //飘窗上需要额外绘制两个尺寸
            //飘窗宽度
            EditViewWidth2Line.transform.localPosition = _dingleiLocalPostion;
            EditViewWidthTxT.transform.localPosition = _dingleiLocalPostion;

            // This bar uses the second size set, LWinBSpecification. It moves forward by that full
            // length plus 0.03 and left by half that width.
            EditViewWidth2Line.transform.localScale = new Vector3(attachment.LWinBSpecification.Width / 20, 2f, 0.2f);
            EditViewWidth2Line.transform.Translate(Vector3.forward * (attachment.LWinBSpecification.Length / ShareMethods.exceptNum + 0.03f));
            EditViewWidth2Line.transform.Translate(Vector3.left * (attachment.LWinBSpecification.Width / ShareMethods.exceptNum / 2));
            EditViewWidth2Line.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
            //飘窗长度

            EditViewLength2Line.transform.localPosition = _dingleiLocalPostion;
            EditViewLengthTxT.transform.localPosition = _dingleiLocalPostion;

            EditViewLength2Line.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
            // The second length bar moves forward by half of LWinBSpecification.Length and is then
            // turned 90° about Y.
            EditViewLength2Line.transform.localScale = new Vector3(attachment.LWinBSpecification.Length / 20, 2f, 0.2f);
            EditViewLength2Line.transform.Translate(Vector3.forward * (attachment.LWinBSpecification.Length / ShareMethods.exceptNum / 2));
            EditViewLength2Line.transform.Translate(Vector3.right * 0.03f);
            EditViewLength2Line.transform.localRotation = Quaternion.Euler(new Vector3(0f, 90f, 0f));
            //飘窗高度
            EditViewMarginLine.transform.localPosition = _dingleiLocalPostion;
            EditViewMarginTxT.transform.localPosition = _dingleiLocalPostion;

            EditViewMarginLine.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
            // The margin bar is scaled by HeightFromGround / 20 and moved down by half of it, and
            // its label moves with it. This branch has no zero check, so a HeightFromGround of 0
            // gives an x scale of 0.
            EditViewMarginLine.transform.localScale = new Vector3(attachment.HeightFromGround.Value / 20, 2f, 0.2f);
            EditViewMarginLine.transform.Translate(Vector3.down * (attachment.HeightFromGround.Value / ShareMethods.exceptNum / 2));
            EditViewMarginTxT.transform.Translate(Vector3.down * (attachment.HeightFromGround.Value / ShareMethods.exceptNum / 2));

            EditViewMarginLine.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 90f));



        }
        else
        {
            // For every non-Lwin type the scale is reset and the model is raised by its height
            // above ground. A height of zero or below puts it at the local origin, so it is never
            // placed below y = 0.
            _dingLeiGobj.transform.localScale = new Vector3(_dingLeiSpeicationX, _dingLeiSpeicationY, _dingLeiSpeicationZ);
            if (attachment.HeightFromGround.Value > 0)
            {
                _dingLeiGobj.transform.localPosition = new Vector3(0f, attachment.HeightFromGround.Value / ShareMethods.exceptNum, 0f);
            }
            else
            {
                _dingLeiGobj.transform.localPosition = new Vector3(0f, 0f, 0f);
            }

            // The floor plate is shown only for non-Lwin types. A Length of 1200 and Width of 240
            // give a scale of (60, 0.1, 24); depth uses size / 10 where x uses size / 20.
            EditViewFloor.SetActive(true);

            float floorX, floorY, floorZ;
            floorX = attachment.Specification.Length / 20f;
            floorY = 0.1f;
            floorZ = attachment.Specification.Width / 10f;


            EditViewFloor.transform.localScale = new Vector3(floorX, floorY, floorZ);


            //设置尺寸
            Vector3 _dingleiLocalPostion = new Vector3(_dingLeiGobj.transform.localPosition.x, _dingLeiGobj.transform.localPosition.y, _dingLeiGobj.transform.localPosition.z);
           
            //length
            EditViewLengthLine.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
           
            EditViewLengthLine.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
            EditViewLengthLine.transform.localPosition = _dingleiLocalPostion;
            EditViewLengthTxT.transform.localPosition = _dingleiLocalPostion;

            EditViewLengthLine.transform.localScale = new Vector3(attachment.Specification.Length / 20, 2f, 0.2f);
            // Piao keeps the length bar at the model's position. Other types move the bar and its
            // label forward by half the width.
            if (attachment.Type != AttachmentType.Piao)
            {
                EditViewLengthLine.transform.Translate(Vector3.forward * (attachment.Specification.Width / ShareMethods.exceptNum / 2));
                EditViewLengthTxT.transform.Translate(Vector3.forward * (attachment.Specification.Width / ShareMethods.exceptNum / 2));
            }
            //width
            EditViewWidthLine.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
            EditViewWidthTxT.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
            EditViewWidthLine.transform.localPosition = _dingleiLocalPostion;
            EditViewWidthTxT.transform.localPosition = _dingleiLocalPostion;

            EditViewWidthLine.transform.localScale = new Vector3(attachment.Specification.Width / 20, 2f, 0.2f);
            // The width bar and label move right by half the length. Piao then moves them back by
            // half the width, while the other types stay at this point.
            EditViewWidthLine.transform.Translate(Vector3.right * (attachment.Specification.Length / ShareMethods.exceptNum / 2));
            EditViewWidthTxT.transform.Translate(Vector3.right * (attachment.Specification.Length / ShareMethods.exceptNum / 2));

            if (attachment.Type != AttachmentType.Piao)
            {
            }
            else
            {
                EditViewWidthLine.transform.Translate(Vector3.back * (attachment.Specification.Width / ShareMethods.exceptNum / 2));
                EditViewWidthTxT.transform.Translate(Vector3.back * (attachment.Specification.Width / ShareMethods.exceptNum / 2));
            }
            EditViewWidthLine.transform.localRotation = Quaternion.Euler(new Vector3(0f, 90f, 0f));
            //height
            EditViewHeightLine.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
            EditViewHeightTxT.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
            EditViewHeightLine.transform.localPosition = _dingleiLocalPostion;
            EditViewHeightTxT.transform.localPosition = _dingleiLocalPostion;

            EditViewHeightLine.transform.localScale = new Vector3(attachment.Specification.Height / 20, 2f, 0.2f);
            // The height bar and label move right by half the length and up by half the height.
            // Non-Piao types also move forward by half the width, matching their length bar.
            EditViewHeightLine.transform.Translate(Vector3.right * (attachment.Specification.Length / ShareMethods.exceptNum / 2));
            EditViewHeightLine.transform.Translate(Vector3.up * (attachment.Specification.Height / ShareMethods.exceptNum / 2));
            EditViewHeightTxT.transform.Translate(Vector3.right * (attachment.Specification.Length / ShareMethods.exceptNum / 2));
            EditViewHeightTxT.transform.Translate(Vector3.up * (attachment.Specification.Height / ShareMethods.exceptNum / 2));

            if (attachment.Type == AttachmentType.Piao)
            {
            }
            else
            {
                EditViewHeightLine.transform.Translate(Vector3.forward * (attachment.Specification.Width / ShareMethods.exceptNum / 2));
                EditViewHeightTxT.transform.Translate(Vector3.forward * (attachment.Specification.Width / ShareMethods.exceptNum / 2));
            }

            EditViewHeightLine.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 90f));

            //margin

            EditViewMarginLine.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
            EditViewMarginTxT.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
            EditViewMarginLine.transform.localPosition = _dingleiLocalPostion;
            EditViewMarginTxT.transform.localPosition = _dingleiLocalPostion;
            // With a positive height, the margin bar is scaled and moved down with its label by
            // half that height. Otherwise its scale is set to zero so it draws nothing, while its
            // label stays at the model's position.
            if (attachment.HeightFromGround.Value > 0)
            {
                EditViewMarginLine.transform.localScale = new Vector3(attachment.HeightFromGround.Value / 20, 2f, 0.2f);
                EditViewMarginLine.transform.Translate(Vector3.down * (attachment.HeightFromGround.Value / ShareMethods.exceptNum / 2));
                EditViewMarginTxT.transform.Translate(Vector3.down * (attachment.HeightFromGround.Value / ShareMethods.exceptNum / 2));
            }
            else
            {
                EditViewMarginLine.transform.localScale = new Vector3(0f, 0f, 0f);
            }


            // The upright Z turn comes after the downward shift, as it does for the height bar.
            EditViewMarginLine.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 90f));
        }



    }

}
