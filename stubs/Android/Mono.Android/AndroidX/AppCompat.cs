// Stand-in for AndroidX.AppCompat: the activity base that Xamarin.Forms' activity derives from.
namespace AndroidX.AppCompat.App
{
    public class AppCompatActivity : AndroidX.Fragment.App.FragmentActivity
    {
    }
}
