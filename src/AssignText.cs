/*
 * Puts a fixed, multi-line credits and legal notice into the TextMesh on the same object when play
 * starts. In the editor outside play mode, it copies the Text field into the mesh every frame so
 * that inspector edits show straight away. Start replaces whatever Text the inspector held with
 * the built-in string, so during play the inspector value never reaches the mesh. The text is one
 * string joined with newline breaks, so each name or heading sits on its own line of the TextMesh.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AssignText : MonoBehaviour {

	public string Text;
	private TextMesh TMComp;

	void Start () {
		TMComp = GetComponent<TextMesh>();
		Text = "DEVELOPED BY"+
"\nExample Game Studio"+
			"\n"+
			"\nDEVELOPMENT TEAM"+
			"\n"+
			"\nCREATIVE DIRECTOR" +
"\n"+"Alex Morrow"+
"\n"+
"\nSTUDIO ART DIRECTOR"+
"\nJamie Holt"+
"\n"+
"\nPRODUCER"+
"\nIvo Marren"+
"\nSam Quill"+
"\n"+
"\nART DIRECTORS"+
"\nRobin Teal"+
"\nCasey Vane"+
"\n"+
"\nPROGRAMMERS"+
"\nDana Pike"+
"\nMorgan Reed"+
"\nTaylor Finch"+
"\nJordan Sloane"+
"\n"+
"\nGAME DESIGNER"+
"\nRiley Ashford"+
"\nAvery Lund"+
"\n"+
"\n"+
"\n2D ARTISTS " +
"\n"+"Quinn Harlow"+
"\nSkyler Dorn"+
"\nPeyton Grail"+
"\n"+
"\n3D ARTIST"+
"\nRowan Tace"+
"\n"+
"\nANIMATORS"+
"\nElliot Brand"+
"\nHarper Vell"+
"\nReese Carrow"+
"\nLogan Pryce"+
"\nEmery Stowe"+
"\n"+
"\nTESTING / QA"+
"\nFinley Ward"+
"\nMarlow Kent"+
"\n"+
"\nSOUND DESIGNER / COMPOSER"+
"\nSage Wilder"+
"\n"+
"\nMANAGEMENT"+
"\nBlake Orton"+
"\n"+
"\nSPECIAL THANKS" +
"\nIvo Marren" +
"\n"+
"\nLegal Relations:"+
"\nHRA:"+
"\n00000 AG Example City"+
"\n"+
"\nGeneral Partner:"+
"\nSample Publisher Administration Company,"+
"\nHRB 000000"+
"\nUst.Nr.:"+
"\nDE 0000 00 000"+
"\n© Sample Publisher Company" +
"\n" +
"\nLicensor:" +
"\nSample Licensor Company" +
"\n" +
"\nProducers:" +
"\nNoel Brandt" +
"\nCarter Voss" +
"\n" +
"\nManagement:" +
"\nEmil Rowe" +
"\nTobias Krell" +
"\nResponsible in terms of" +
"\n§ 5 Abs. 1 " +
"\n" +
"\nTelemediengesetz:" +
"\nTobias Krell" +
"\nExample Street 1" +
"\n" +
"\n00000 Example City, Germany" +
"\nPhone +00 000 000000-0" +
"\nFax +00 000 000000-1" +
"\ninfo@publisher.example" +
"\nwww.publisher.example" +
"\n" +
"\nLegal relations" +
"\nHRB 000000 AG Example City" +
"\nSitz der Gesellschaft: Example City" +
"\nUST.-ID-Nr. DE000000000"; 
		// Set only once here, since Update does not touch the mesh during play.
		TMComp.text = Text;
	}
	
	void Update () {
		// Applies only while editing; TMComp comes from Start, which ExecuteInEditMode also runs
		// in the editor.
		if( Application.isEditor == true && Application.isPlaying == false ){
			TMComp.text = Text;
		}
	}
}
