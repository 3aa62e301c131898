/*
 * Drives a 3D edit preview for a single door, window or hole attachment: showEditDoorWinHole3DView
 * switches the app from the 2D drawing to the 3D camera, moves input handling to the 3D house
 * object and calls setDoorWinHole3DSize to pick, scale and place the matching preview model along
 * with its dimension lines and labels. setCurChangeDoorWinHoleSizeLine then shows only the line
 * and label for the measure being edited, or colours a marking line through SetActiveBianJu.
 * closeEditDoorWinHole3DView hides every preview object, resets the line rotations and hands
 * cameras and input back to the 2D drawing. The methods share state through the EditView* objects,
 * the showEditDoorWinHole3D and showEditWallMark3D flags, ShareMethods.is3D and the singletons
 * AccurateDrawCreateGObj.current, CHouse3D.cHouse3D and DrawRoomScript.drawRoomScript.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GaiaDrawingEnginee.Attachment;

public partial class AccurateDrawShareMathods : MonoBehaviour
{
    /// <summary>
    /// Scales the preview model by the ratio of the attachment's specified size to the reference
    /// size that AccurateDrawCreateGObj.current keeps for that model, then places the dimension
    /// lines around it. For example, a Specification.Length of 1800 against a reference length of
    /// 900 gives an x scale of 2. Lchuang scales three child parts separately, while every other
    /// handled type scales the whole preview and sits it on a floor slab.
    /// </summary>
    public void setDoorWinHole3DSize(DoubleFaceAttachment attachment)
    {
        // Scale factors start at 1. The Door set is the single scale for non-Lchuang types and the
        // scale of part 1 for Lchuang. The Lwin2 and Lwin3 sets change only for Lchuang.
        float DoorLength = 1;
        float DoorHeight = 1;
        float DoorWidth = 1;

        float Lwin2Length = 1;
        float Lwin2Height = 1;
        float Lwin2Width = 1;

        float Lwin3Length = 1;
        float Lwin3Height = 1;
        float Lwin3Width = 1;

        // Every preview model and the floor are hidden first, so only the one switched on below is
        // visible, even when the previous call showed another type.
        EditViewLwinGObj.SetActive(false);
        EditViewDoorGObj.SetActive(false);
        EditViewPingKaiGObj.SetActive(false);
        EditViewPiaoGObj.SetActive(false);
        EditViewTuiLaGObj.SetActive(false);
        EditViewHoleGObj.SetActive(false);
        EditViewFloor.SetActive(false);

        GameObject previewGObj = null;
        switch (attachment.Type)
        {
            case AttachmentType.Door:
                // The x, y and z scales come from the specification's length, height and width
                // divided by the door reference sizes.
                DoorLength = (float)attachment.Specification.Length / AccurateDrawCreateGObj.current.my3DDoorLength;
                DoorHeight = (float)attachment.Specification.Height / AccurateDrawCreateGObj.current.my3DDoorHeight;
                DoorWidth = (float)attachment.Specification.Width / AccurateDrawCreateGObj.current.my3DDoorWidth;
                EditViewDoorGObj.SetActive(true);
                previewGObj = EditViewDoorGObj;
                break;
            case AttachmentType.pingkaichuang:
                DoorLength = (float)attachment.Specification.Length / AccurateDrawCreateGObj.current.my3DwinPingkaiChuangLength;
                DoorHeight = (float)attachment.Specification.Height / AccurateDrawCreateGObj.current.my3DwinPingkaiChuangHeight;
                DoorWidth = (float)attachment.Specification.Width / AccurateDrawCreateGObj.current.my3DwinPingkaiChuangWidth;
                EditViewPingKaiGObj.SetActive(true);
                previewGObj = EditViewPingKaiGObj;
                break;
            // tuilachuang is sized against the my3DwinLuoDiChuang reference sizes.
            case AttachmentType.tuilachuang:
                DoorLength = (float)attachment.Specification.Length / AccurateDrawCreateGObj.current.my3DwinLuoDiChuangLength;
                DoorHeight = (float)attachment.Specification.Height / AccurateDrawCreateGObj.current.my3DwinLuoDiChuangHeight;
                DoorWidth = (float)attachment.Specification.Width / AccurateDrawCreateGObj.current.my3DwinLuoDiChuangWidth;
                EditViewTuiLaGObj.SetActive(true);
                previewGObj = EditViewTuiLaGObj;
                break;
            case AttachmentType.piaochuang:
                DoorLength = (float)attachment.Specification.Length / AccurateDrawCreateGObj.current.my3DwinPiaoChuangLength;
                DoorHeight = (float)attachment.Specification.Height / AccurateDrawCreateGObj.current.my3DwinPiaoChuangHeight;
                DoorWidth = (float)attachment.Specification.Width / AccurateDrawCreateGObj.current.my3DwinPiaoChuangWidth;
                EditViewPiaoGObj.SetActive(true);
                previewGObj = EditViewPiaoGObj;
                break;
            // hole_Door reuses the door reference sizes, so a hole scales exactly like a door with
            // the same specification, but EditViewHoleGObj is shown.
            case AttachmentType.hole_Door:
                DoorLength = (float)attachment.Specification.Length / AccurateDrawCreateGObj.current.my3DDoorLength;
                DoorHeight = (float)attachment.Specification.Height / AccurateDrawCreateGObj.current.my3DDoorHeight;
                DoorWidth = (float)attachment.Specification.Width / AccurateDrawCreateGObj.current.my3DDoorWidth;
                EditViewHoleGObj.SetActive(true);
                previewGObj = EditViewHoleGObj;
                break;
            // Lchuang draws on two specifications. Part 1 takes its x from LWinBSpecification
            // width, its y from Specification height and its z from LWinBSpecification length.
            // Part 2 takes Specification width and height plus LWinBSpecification width. Part 3
            // mixes Specification length and width with LWinBSpecification height.
            case AttachmentType.Lchuang:
                DoorLength = (float)attachment.LWinBSpecification.Width / AccurateDrawCreateGObj.current.Lwin1Width;
                DoorHeight = (float)attachment.Specification.Height / AccurateDrawCreateGObj.current.Lwin1Height;
                DoorWidth = (float)attachment.LWinBSpecification.Length / AccurateDrawCreateGObj.current.Lwin1Length;

                Lwin2Length = (float)attachment.Specification.Width / AccurateDrawCreateGObj.current.Lwin2Length;
                Lwin2Height = (float)attachment.Specification.Height / AccurateDrawCreateGObj.current.Lwin2Height;
                Lwin2Width = (float)attachment.LWinBSpecification.Width / AccurateDrawCreateGObj.current.Lwin2Width;

                Lwin3Length = (float)attachment.Specification.Length / AccurateDrawCreateGObj.current.Lwin3Length;
                Lwin3Height = (float)attachment.LWinBSpecification.Height / AccurateDrawCreateGObj.current.Lwin3Height;
                Lwin3Width = (float)attachment.Specification.Width / AccurateDrawCreateGObj.current.Lwin3Width;
                EditViewLwinGObj.SetActive(true);
                previewGObj = EditViewLwinGObj;
                break;
        }

        // Every AttachmentType handled by the switch assigns previewGObj; any other type leaves it null,
        // and this call then throws before any scaling is done.
        previewGObj.SetActive(true);
        // In the Lchuang branch each named child part is scaled and dimension lines are laid along
        // both legs. The model's position is left as it is, not lifted by HeightFromGround.
        if (attachment.Type == AttachmentType.Lchuang)
        {
            // Transform.Find returns null when no child has that name, so the preview model must
            // contain these three children or .gameObject throws.
            GameObject lwin1GObj = previewGObj.transform.Find("AccurateLpiaochuang1")
                .gameObject;
            GameObject lwin2GObj = previewGObj.transform.Find("AccurateLpiaochuang2")
                .gameObject;
            GameObject lwin3GObj = previewGObj.transform.Find("AccurateLpiaochuang3")
                .gameObject;

            lwin1GObj.transform.localScale = new Vector3(DoorLength, DoorHeight, DoorWidth);
            lwin2GObj.transform.localScale = new Vector3(Lwin2Length, Lwin2Height, Lwin2Width);
            lwin3GObj.transform.localScale = new Vector3(Lwin3Length, Lwin3Height, Lwin3Width);

            // The model is set to no rotation before its local position is copied as the anchor
            // for every dimension line.
            previewGObj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0)); ;

            // Every line and label starts at this copy of the model's local position and is then
            // moved with Translate. Translate works along the object's own axes, so each line's
            // rotation at that moment decides the direction it moves.
            Vector3 previewPosition = new Vector3(previewGObj.transform.localPosition.x,
                previewGObj.transform.localPosition.y,
                previewGObj.transform.localPosition.z);

            EditViewLengthLine.transform.localPosition =previewPosition;
            EditViewLengthTxT.transform.localPosition = previewPosition;
            // A line's length is its x scale, the size divided by 20, so a Length of 1800 gives an
            // x scale of 90. The y and z scales stay at 2 and 0.2. Offsets divide by
            // ShareMethods.exceptNum instead, and moving by half the size puts the line in the
            // middle of the span it measures.
            EditViewLengthLine.transform.localScale = new Vector3(((float)attachment.Specification.Length / 20f), 2f, 0.2f);
            EditViewLengthLine.transform.Translate(Vector3.right * (float)((float)attachment.Specification.Length / ShareMethods.exceptNum / 2f));
            EditViewLengthLine.transform.Translate(Vector3.forward * 0.03f);

            EditViewWidthLine.transform.localPosition = previewPosition;
            EditViewWidthTxT.transform.localPosition = previewPosition;
            EditViewWidthLine.transform.localScale = new Vector3(((float)attachment.Specification.Width / 20f), 2f, 0.2f);
            // The width line is moved back by half the width and right by the full length plus
            // 0.02, then turned 90° about y, so it runs along the far end of the length.
            EditViewWidthLine.transform.Translate(Vector3.back * (float)((float)attachment.Specification.Width / ShareMethods.exceptNum / 2f));
            EditViewWidthLine.transform.Translate(Vector3.right * (((float)attachment.Specification.Length) / ShareMethods.exceptNum + 0.02f));
            EditViewWidthLine.transform.localRotation = Quaternion.Euler(new Vector3(0, 90, 0));

            EditViewHeightLine.transform.localPosition = previewPosition;
            EditViewHeightTxT.transform.localPosition = previewPosition;
            EditViewHeightLine.transform.localScale = new Vector3(((float)attachment.Specification.Height / 20f), 2f, 0.2f);
            // The height line is moved up by half the height, then turned 90° about z so it stands
            // upright.
            EditViewHeightLine.transform.Translate(Vector3.up * (float)(((float)attachment.Specification.Height) / ShareMethods.exceptNum / 2f));
            EditViewHeightLine.transform.Translate(Vector3.forward * 0.03f);
            EditViewHeightLine.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 90));

            EditViewWidth2Line.transform.localPosition = previewPosition;
            EditViewWidthTxT.transform.localPosition = previewPosition;
            EditViewWidth2Line.transform.localScale = new Vector3(((float)attachment.LWinBSpecification.Width / 20f), 2f, 0.2f);
            // The second-leg width line is pushed forward by the LWinBSpecification length plus
            // 0.03 and left by half its width, so it measures the other leg.
            EditViewWidth2Line.transform.Translate(Vector3.forward * (float)(((float)attachment.LWinBSpecification.Length) / ShareMethods.exceptNum + 0.03f));
            EditViewWidth2Line.transform.Translate(Vector3.left * (float)((float)attachment.LWinBSpecification.Width / ShareMethods.exceptNum / 2f));
            EditViewWidth2Line.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));

            EditViewLength2Line.transform.localPosition = previewPosition;
            EditViewLengthTxT.transform.localPosition = previewPosition;
            // The second-leg length line is moved forward by half the LWinBSpecification length
            // and then turned 90° about y to run along that leg.
            EditViewLength2Line.transform.localScale = new Vector3(((float)attachment.LWinBSpecification.Length / 20f), 2f, 0.2f);
            EditViewLength2Line.transform.Translate(Vector3.forward * (float)((float)attachment.LWinBSpecification.Length / ShareMethods.exceptNum / 2f));
            EditViewLength2Line.transform.Translate(Vector3.right * 0.03f);
            EditViewLength2Line.transform.localRotation = Quaternion.Euler(new Vector3(0, 90, 0));

            EditViewMarginLine.transform.localPosition = previewPosition;
            EditViewMarginTxT.transform.localPosition = previewPosition;
            // Here the margin line is always scaled by HeightFromGround, so a height of zero gives
            // an x scale of 0 and the line has no length. Its label is moved down by the same half
            // height.
            EditViewMarginLine.transform.localScale = new Vector3(((float)attachment.HeightFromGround.Value / 20f), 2f, 0.2f);
            EditViewMarginLine.transform.Translate(Vector3.down * (float)((float)attachment.HeightFromGround.Value / ShareMethods.exceptNum / 2f));
            EditViewMarginTxT.transform.Translate(Vector3.down * (float)((float)attachment.HeightFromGround.Value / ShareMethods.exceptNum / 2f));
            EditViewMarginLine.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 90));
        }
        else
        {
            // For the other types the whole preview is scaled and lifted by HeightFromGround /
            // exceptNum. A zero or negative height leaves it at the local origin, so it never sits
            // below the floor.
            previewGObj.transform.localScale = new Vector3(DoorLength, DoorHeight, DoorWidth);
            if (attachment.HeightFromGround.Value > 0)
            {
                previewGObj.transform.localPosition = new Vector3(0, ((float)attachment.HeightFromGround.Value / ShareMethods.exceptNum), 0);
            }
            else {
                previewGObj.transform.localPosition = new Vector3(0, 0, 0);
            }
            // The floor slab is 0.1 thick, its length is Length / 20 like the dimension lines, and
            // its depth is Width / 10.
            EditViewFloor.SetActive(true);
            float floorthickness = 0.1f;
            float floorlength = ((float)attachment.Specification.Length / 20f);
            float floorwidth = ((float)attachment.Specification.Width / 10f);

            EditViewFloor.transform.localScale = new Vector3(floorlength, floorthickness, floorwidth);

            Vector3 previewPosition = new Vector3(previewGObj.transform.localPosition.x,
                previewGObj.transform.localPosition.y,
                previewGObj.transform.localPosition.z);

            // Each line and label has its rotation reset before it is positioned and translated,
            // so the Translate calls below move along unrotated axes. The final rotation is
            // applied last.
            EditViewLengthLine.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
            EditViewLengthLine.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
            EditViewLengthLine.transform.localPosition =previewPosition;
            EditViewLengthTxT.transform.localPosition = previewPosition;
            EditViewLengthLine.transform.localScale = new Vector3(((float)attachment.Specification.Length / 20f), 2f, 0.2f);
            // For every type but piaochuang, the length line and label move forward by half the
            // width. piaochuang keeps them at the model position and instead pushes the width line
            // and label back by half the width.
            if (attachment.Type != AttachmentType.piaochuang)
            {
                EditViewLengthLine.transform.Translate(Vector3.forward * (float)((float)attachment.Specification.Width / ShareMethods.exceptNum / 2f));
                EditViewLengthTxT.transform.Translate(Vector3.forward * (float)((float)attachment.Specification.Width / ShareMethods.exceptNum / 2f));
            }

            EditViewWidthLine.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
            EditViewWidthTxT.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
            EditViewWidthLine.transform.localPosition = previewPosition;
            EditViewWidthTxT.transform.localPosition = previewPosition;
            EditViewWidthLine.transform.localScale = new Vector3(((float)attachment.Specification.Width / 20f), 2f, 0.2f);
            // The width line and label move right by half the length, to the end of the length
            // line, before the line is turned 90° about y.
            EditViewWidthLine.transform.Translate(Vector3.right * (float)((float)attachment.Specification.Length / ShareMethods.exceptNum / 2f));
            EditViewWidthTxT.transform.Translate(Vector3.right * (float)((float)attachment.Specification.Length / ShareMethods.exceptNum / 2f));
            if (attachment.Type == AttachmentType.piaochuang)
            {
                EditViewWidthLine.transform.Translate(Vector3.back * (float)((float)attachment.Specification.Width / ShareMethods.exceptNum / 2f));
                EditViewWidthTxT.transform.Translate(Vector3.back * (float)((float)attachment.Specification.Width / ShareMethods.exceptNum / 2f));
            }
            EditViewWidthLine.transform.localRotation = Quaternion.Euler(new Vector3(0, 90, 0));

            EditViewHeightLine.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
            EditViewHeightTxT.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
            EditViewHeightLine.transform.localPosition = previewPosition;
            EditViewHeightTxT.transform.localPosition = previewPosition;
            EditViewHeightLine.transform.localScale = new Vector3(((float)attachment.Specification.Height / 20f), 2f, 0.2f);
            // The height line and label move right by half the length and up by half the height,
            // then forward by half the width unless the type is piaochuang. The line is finally
            // turned 90° about z so it stands vertical.
            EditViewHeightLine.transform.Translate(Vector3.right * (float)((float)attachment.Specification.Length / ShareMethods.exceptNum / 2f));
            EditViewHeightLine.transform.Translate(Vector3.up * (float)((float)attachment.Specification.Height / ShareMethods.exceptNum / 2f));
            EditViewHeightTxT.transform.Translate(Vector3.right * (float)((float)attachment.Specification.Length / ShareMethods.exceptNum / 2f));
            EditViewHeightTxT.transform.Translate(Vector3.up * (float)((float)attachment.Specification.Height / ShareMethods.exceptNum / 2f));
            if (attachment.Type != AttachmentType.piaochuang)
            {
                EditViewHeightLine.transform.Translate(Vector3.forward * (float)((float)attachment.Specification.Width / ShareMethods.exceptNum / 2f));
                EditViewHeightTxT.transform.Translate(Vector3.forward * (float)((float)attachment.Specification.Width / ShareMethods.exceptNum / 2f));
            }
            EditViewHeightLine.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 90));

            EditViewMarginLine.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
            EditViewMarginTxT.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
            EditViewMarginLine.transform.localPosition = previewPosition;
            EditViewMarginTxT.transform.localPosition = previewPosition;
            // A positive HeightFromGround gives a margin line hanging down from the raised model
            // by half that height. Otherwise the line is scaled to zero so nothing shows, while
            // its label stays at the model position.
            if (attachment.HeightFromGround.Value > 0)
            {
                EditViewMarginLine.transform.localScale = new Vector3(((float)attachment.HeightFromGround.Value / 20f), 2f, 0.2f);
                EditViewMarginLine.transform.Translate(Vector3.down * (float)((float)attachment.HeightFromGround.Value / ShareMethods.exceptNum / 2f));
                EditViewMarginTxT.transform.Translate(Vector3.down * (float)((float)attachment.HeightFromGround.Value / ShareMethods.exceptNum / 2f));
            }
            else
            {
                EditViewMarginLine.transform.localScale = new Vector3(0, 0, 0);
            }
            EditViewMarginLine.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 90));
        }
    }


    /// <summary>
    /// Coroutine that opens the 3D edit view for an attachment. It only runs when started with
    /// StartCoroutine; a direct call just creates the iterator. The first part runs at once, the
    /// orbit values are written after the frame ends, and the orbit controller is switched off half
    /// a second later.
    /// </summary>
    public IEnumerator showEditDoorWinHole3DView(DoubleFaceAttachment attachment)
    {
        // showEditDoorWinHole3D ends up true only when the app was not already in 3D before this
        // call, since is3D is forced true further down.
        showEditDoorWinHole3D = true;
        if (ShareMethods.is3D)
        {
            showEditDoorWinHole3D = false;
        }
        EditView.SetActive(true);
        GlobalObject.camera3D.GetComponent<TBOrbit>().enabled = true;
        GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = true;
        // The orbit target is moved to a fixed local point before setDoorWinHole3DSize builds the
        // preview.
        GlobalObject.camera3DTarget.transform.localPosition = new Vector3(29998, 1, 0);
        setDoorWinHole3DSize(attachment);
        GlobalObject.camera3D.gameObject.SetActive(true);
        // The 2D scripts are swapped for the 3D ones. The 2D camera renders into
        // newRenderTexture2D and is disabled, while the 3D camera renders to the screen again with
        // a null targetTexture.
        CHouse2D_API.close2DScript();
        ShareMethods.open3DScript();
        ShareMethods.is3D = true;
        GlobalObject.camera2D.targetTexture = GlobalObject.newRenderTexture2D;
        GlobalObject.camera2D.GetComponent<Camera>().enabled = false;
        GlobalObject.cameraRoam.SetActive(true);
        GlobalObject.camera3D.targetTexture = null;
        ShareMethods.shareMethods.set3DCameraTBOrbitEnabled(true);
        CHouse3D.cHouse3D._3DCamera.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = true;
        CHouse3D.cHouse3D.CancelDragEnabled_True();

        // The ideal distance, yaw and pitch are written only after this frame has finished, a
        // frame after TBOrbit was enabled above.
        yield return new WaitForEndOfFrame();
        CHouse3D.cHouse3D._3DCamera.GetComponent<TBOrbit>().idealDistance = 7;
        CHouse3D.cHouse3D._3DCamera.GetComponent<TBOrbit>().idealYaw = -137;
        CHouse3D.cHouse3D._3DCamera.GetComponent<TBOrbit>().idealPitch = 0;

        // Input moves away from the drawing-room object. Every drag, tap and long-press recognizer
        // on it is disabled, and so is its PinchRecognizer; that one is fetched alone with
        // GetComponent, so if it is missing the call throws.
        foreach (DragRecognizer component in DrawRoomScript.drawRoomScript.gameObject.GetComponents<DragRecognizer>())
        {
            component.enabled = false;
        }
        foreach (TapRecognizer component in DrawRoomScript.drawRoomScript.gameObject.GetComponents<TapRecognizer>())
        {
            component.enabled = false;
        }
        foreach (LongPressRecognizer component in DrawRoomScript.drawRoomScript.gameObject.GetComponents<LongPressRecognizer>())
        {
            component.enabled = false;
        }
        DrawRoomScript.drawRoomScript.gameObject.GetComponent<PinchRecognizer>().enabled = false;

        // On the 3D house object, every instance of all four recognizer kinds is enabled.
        GameObject cHouse3DGObj = CHouse3D.cHouse3D.gameObject;
        foreach (TapRecognizer component in cHouse3DGObj.GetComponents<TapRecognizer>())
        {
            component.enabled = true;
        }
        foreach (DragRecognizer component in cHouse3DGObj.GetComponents<DragRecognizer>())
        {
            component.enabled = true;
        }
        foreach (LongPressRecognizer component in cHouse3DGObj.GetComponents<LongPressRecognizer>())
        {
            component.enabled = true;
        }
        foreach (PinchRecognizer component in cHouse3DGObj.GetComponents<PinchRecognizer>())
        {
            component.enabled = true;
        }



        // After half a second the orbit controller is disabled and its rotate flag is cleared.
        yield return new WaitForSeconds(0.5f);
        GlobalObject.camera3D.GetComponent<TBOrbit>().enabled = false;
        GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = false;
    }

    /// <summary>
    /// Hides every dimension line and label, then shows the pair for the one measure named by json,
    /// matched as a plain key rather than parsed. An unknown key leaves everything hidden. The two
    /// bianju keys show no line and hand off to SetActiveBianJu instead.
    /// </summary>
    public void setCurChangeDoorWinHoleSizeLine(string json)
    {
        EditViewLengthLine.SetActive(false);
        EditViewWidthLine.SetActive(false);
        EditViewLength2Line.SetActive(false);
        EditViewWidth2Line.SetActive(false);

        EditViewHeightLine.SetActive(false);
        EditViewMarginLine.SetActive(false);

        EditViewLengthTxT.SetActive(false);
        EditViewWidthTxT.SetActive(false);
        EditViewHeightTxT.SetActive(false);
        EditViewKuanTxT.SetActive(false);
        EditViewMarginTxT.SetActive(false);

        switch (json)
        {
            case "length":
                EditViewLengthLine.SetActive(true);
                EditViewLengthTxT.SetActive(true);
                break;
            case "width":
                // The width label is EditViewKuanTxT while showEditWallMark3D is set and
                // EditViewWidthTxT otherwise; the line is the same in both cases.
                if (showEditWallMark3D)
                {
                    EditViewKuanTxT.SetActive(true);
                }
                else {
                    EditViewWidthTxT.SetActive(true);
                }
                EditViewWidthLine.SetActive(true);
                break;
            case "height":
                EditViewHeightLine.SetActive(true);
                EditViewHeightTxT.SetActive(true);
                break;
            // The second-leg lines used by Lchuang share the length and width labels with the
            // first leg.
            case "length2":
                EditViewLength2Line.SetActive(true);
                EditViewLengthTxT.SetActive(true);
                break;
            case "width2":
                EditViewWidth2Line.SetActive(true);
                EditViewWidthTxT.SetActive(true);
                break;
            case "marginFloor":
                EditViewMarginLine.SetActive(true);
                EditViewMarginTxT.SetActive(true);
                break;
            case "bianju1":
                SetActiveBianJu("bianju1");
                break;
            case "bianju2":
                SetActiveBianJu("bianju2");
                break;
               
        }
    }
    /// <summary>
    /// Colours a marking line through my3DlineGreen, chosen by the current floor mark and the
    /// current wall mark. Both checks run, so when both marks are set two lines can be coloured.
    /// Names other than bianju1 and bianju2, and mark types not listed, change nothing.
    /// </summary>
    void SetActiveBianJu(string name) {
        if (AccurateDrawCreateGObj.current.curfloorMark != null)
        {
            // For a balcony floor mark, bianju1 maps to the upper marking line and bianju2 to the
            // left one.
            if (AccurateDrawCreateGObj.current.curfloorMark.RoomFloorMarkType == RoomFloorMarkType.BalconyArea)
            {
                if (name == "bianju1")
                {
                    AccurateDrawCreateGObj.current.my3DlineGreen(AccurateDrawCreateGObj.current.Marking3DLineUp);
                }
                else if (name == "bianju2")
                {
                    AccurateDrawCreateGObj.current.my3DlineGreen(AccurateDrawCreateGObj.current.Marking3DLineLeft);
                }
            }
        }

        
        if (AccurateDrawCreateGObj.current.curWallMark != null)
        {
            // ZX_V, ZX and HX_H wall marks all use the same mapping: bianju1 goes to the left
            // marking line and bianju2 to the right.
            if (AccurateDrawCreateGObj.current.curWallMark.WallMarkType == WallMarkType.ZX_V || AccurateDrawCreateGObj.current.curWallMark.WallMarkType == WallMarkType.ZX)
            {
                if (name == "bianju1")
                {
                    AccurateDrawCreateGObj.current.my3DlineGreen(AccurateDrawCreateGObj.current.Marking3DLineLeft);
                }
                else if (name == "bianju2")
                {
                    AccurateDrawCreateGObj.current.my3DlineGreen(AccurateDrawCreateGObj.current.Marking3DLineRight);
                }
            }
            else if (AccurateDrawCreateGObj.current.curWallMark.WallMarkType == WallMarkType.HX_H)
            {
                if (name == "bianju1")
                {
                    AccurateDrawCreateGObj.current.my3DlineGreen(AccurateDrawCreateGObj.current.Marking3DLineLeft);
                }
                else if (name == "bianju2")
                {
                    AccurateDrawCreateGObj.current.my3DlineGreen(AccurateDrawCreateGObj.current.Marking3DLineRight);
                }
            }
        }
    }

    /// <summary>
    /// Undoes showEditDoorWinHole3DView. It hides every preview model, line and label, clears the
    /// edit flags, redisplays the 2D markings and gives the cameras and input back to the 2D
    /// drawing.
    /// </summary>
    public void closeEditDoorWinHole3DView()
    {
        // Rotations go back to identity before the lines are hidden. The Lchuang branch of
        // setDoorWinHole3DSize translates several lines without first resetting their rotation, so
        // it relies on this to move them along unrotated axes.
        EditViewLength2Line.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        EditViewWidth2Line.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        EditViewLengthLine.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        EditViewWidthLine.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        EditViewHeightLine.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        EditViewMarginLine.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));

        EditViewLwinGObj.SetActive(false);
        EditViewDoorGObj.SetActive(false);
        EditViewPingKaiGObj.SetActive(false);
        EditViewPiaoGObj.SetActive(false);
        EditViewTuiLaGObj.SetActive(false);
        EditViewHoleGObj.SetActive(false);
        EditViewFloor.SetActive(false);
        EditViewLength2Line.SetActive(false);
        EditViewWidth2Line.SetActive(false);
        EditViewLengthLine.SetActive(false);
        EditViewWidthLine.SetActive(false);
        EditViewHeightLine.SetActive(false);
        EditViewMarginLine.SetActive(false);

        EditViewLengthTxT.SetActive(false);
        EditViewWidthTxT.SetActive(false);
        EditViewHeightTxT.SetActive(false);
        EditViewMarginTxT.SetActive(false);
        returnJingZHunDrawSecondDoor = false;
        showEditDoorWinHole3D = false;
        showEditWallMark3D = false;
        EditView.SetActive(false);
        // The 2D floor-mark, wall and door marking lines are redisplayed before switching back to
        // the 2D camera.
        AccurateDrawCreateGObj.current.my2DfloorMarkWallDisplay();
        AccurateDrawCreateGObj.current.SetDoorMarkingLineDisplay();

        // The 3D camera's local position returns to the origin, the 2D camera renders straight to
        // the screen again, and is3D is cleared.
        GlobalObject.camera3D.transform.localPosition = new Vector3(0, 0, 0);
        ShareMethods.close3DScript();
        CHouse2D_API.open2DScript();
        GlobalObject.camera2D.targetTexture = null;
        GlobalObject.camera2D.gameObject.GetComponent<Camera>().enabled = true;
        GlobalObject.cameraRoam.SetActive(false);
        ShareMethods.is3D = false;
        CHouse3D.cHouse3D.CancelDragEnabled_True();
        ShareMethods.shareMethods.set3DCameraTBOrbitEnabled(false);
        GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = false;
        // Mirrors the opening swap: recognizers on the drawing-room object are re-enabled,
        // including its singly fetched PinchRecognizer, and every recognizer on the 3D house
        // object is disabled.
        foreach (DragRecognizer component in DrawRoomScript.drawRoomScript.gameObject.GetComponents<DragRecognizer>())
        {
            component.enabled = true;
        }
        foreach (TapRecognizer component in DrawRoomScript.drawRoomScript.gameObject.GetComponents<TapRecognizer>())
        {
            component.enabled = true;
        }
        foreach (LongPressRecognizer component in DrawRoomScript.drawRoomScript.gameObject.GetComponents<LongPressRecognizer>())
        {
            component.enabled = true;
        }
        DrawRoomScript.drawRoomScript.gameObject.GetComponent<PinchRecognizer>().enabled = true;
        GameObject cHouse3DGObj = CHouse3D.cHouse3D.gameObject;
        foreach (TapRecognizer component in cHouse3DGObj.GetComponents<TapRecognizer>())
        {
            component.enabled = false;
        }
        foreach (DragRecognizer component in cHouse3DGObj.GetComponents<DragRecognizer>())
        {
            component.enabled = false;
        }
        foreach (LongPressRecognizer component in cHouse3DGObj.GetComponents<LongPressRecognizer>())
        {
            component.enabled = false;
        }
        foreach (PinchRecognizer component in cHouse3DGObj.GetComponents<PinchRecognizer>())
        {
            component.enabled = false;
        }
    }
}
